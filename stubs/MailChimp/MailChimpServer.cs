// Stand-in for the newsletter's server (MailChimp API 2.0, lists/subscribe) on 127.0.0.1.
using System.Collections.Generic;
using System.Net;
using System.Text.Json;
using System.Threading;

namespace MailChimp
{
    /// <summary>
    /// Reads email.email from each posted JSON body. A new e-mail is recorded and answered 200; one it
    /// already holds is answered 500 with the header X-MailChimp-API-Error-Code: 214 (already subscribed).
    /// </summary>
    public class MailChimpServer
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly List<string> _subscribed = new List<string>();

        public MailChimpServer(int port)
        {
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            _listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public bool IsSubscribed(string email)
        {
            lock (_subscribed)
            {
                return _subscribed.Contains(email);
            }
        }

        private void Listen()
        {
            while (true)
            {
                var context = _listener.GetContext();
                string email;
                using (var body = JsonDocument.Parse(context.Request.InputStream))
                {
                    email = body.RootElement.GetProperty("email").GetProperty("email").GetString();
                }
                lock (_subscribed)
                {
                    if (_subscribed.Contains(email))
                    {
                        context.Response.StatusCode = 500;
                        context.Response.AddHeader("X-MailChimp-API-Error-Code", "214");
                    }
                    else
                    {
                        _subscribed.Add(email);
                    }
                }
                context.Response.Close();
            }
        }
    }
}
