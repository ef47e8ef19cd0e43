/*
 * Drives the account screens through the test scene and checks the views, the controllers' state
 * and the captured console log after each step. The static constructor picks a free loopback port,
 * points the subscribe URL at it and starts the newsletter server there, so all tests in the class
 * share one server and what it records. Each test instance swaps Console.Out for its own
 * StringWriter, and Dispose puts the original writer back, so WaitForLog and the link test can
 * search what the program printed. Most tests start the scene, sign up, restart, act on the
 * binders they find, and end by asserting that TestScene.Errors is empty.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using MailChimp;
using UnityEngine;
using Xunit;

/// <summary>
/// Connecting, logging in, signing up, remember me, the links, the newsletter (against the newsletter
/// stand-in on 127.0.0.1) and the two testers. The program's log is read from the console.
/// </summary>
public class AccountTests : IDisposable
{
	/// <summary>
	/// Created once for the class, so the subscriptions it records carry over from one test to the
	/// next.
	/// </summary>
	private static readonly MailChimpServer Newsletter;
	/// <summary>
	/// Read by the field initializer before the constructor body redirects the console, so Dispose
	/// can restore the real writer.
	/// </summary>
	private readonly TextWriter _console = Console.Out;
	/// <summary>
	/// Holds everything written to Console.Out during one test; xUnit makes a new instance per
	/// test, so each test gets a fresh log.
	/// </summary>
	private readonly StringWriter _log = new StringWriter();

	/// <summary>
	/// Starts the newsletter stand-in on a free port before any test runs, and points the program at it.
	/// </summary>
	static AccountTests()
	{
		// Binding to port 0 lets the operating system choose a free port; the listener is stopped
		// right away so the newsletter server can bind that same port.
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		// Built from the port just probed, so the program's subscribe requests reach the server
		// started on the next line.
		MailChimpController.ApiUrlSubscribe = "http://127.0.0.1:" + port + "/2.0/lists/subscribe";
		Newsletter = new MailChimpServer(port);
	}

	public AccountTests()
	{
		// Sends the program's console output into _log for the length of this test.
		Console.SetOut(_log);
	}

	public void Dispose()
	{
		Console.SetOut(_console);
	}

	[Fact]
	public void ConnectingOpensTheLoginViewOnTheSignUpTabThenOnTheLoginTab()
	{
		TestScene.Start();
		var view = UiScene.Find<LoginView>();
		// On a first start the connecting view has closed and the login view opens on tab 0, the
		// sign-up tab.
		Assert.False(UiScene.Find<ConnectingView>().IsVisible);
		Assert.True(view.IsVisible);
		Assert.Equal(0, view.LoginTabStrip.SelectedIndex);

		// Signing up and quitting before the restart makes the next start a returning one: the
		// asserts below expect tab 1, the login tab, with an empty email box.
		TestScene.SignUp("l1@mail.example", "Returning");
		Application.Quit();
		TestScene.Restart();
		TestScene.Frames(2);
		view = UiScene.Find<LoginView>();
		Assert.True(view.IsVisible);
		Assert.Equal(1, view.LoginTabStrip.SelectedIndex);
		Assert.Equal("", UiScene.Find<LoginBinder>().EmailTextbox.Text);
		Assert.Equal("", TestScene.Errors.ToString());

		// A callback on the main thread's queue, as the connection's, may queue another.
		var ran = "";
		// The outer callback enqueues the inner one while the queue is being run; after the two
		// frames both have run, in order, which gives "12".
		MainThreadQueue.Instance.Enqueue(delegate { ran += "1"; MainThreadQueue.Instance.Enqueue(delegate { ran += "2"; }); });
		TestScene.Frames(2);
		Assert.Equal("12", ran);
		Assert.Equal("", TestScene.Errors.ToString());
	}

	[Fact]
	public void LoggingInThroughTheFormOpensTheTracksView()
	{
		TestScene.Start();
		TestScene.SignUp("l2@mail.example", "Logger");
		TestScene.Restart();
		var view = UiScene.Find<LoginView>();
		var form = UiScene.Find<LoginBinder>();
		form.EmailTextbox.TypeText("l2@mail.example");
		form.PasswordTextbox.TypeText("secret1");
		// Right after validation, before any frame passes, the logging-in label shows and the
		// dialog panel is hidden.
		form.ValidateAndBeginLogin();
		Assert.True(view.LoggingInLabel.IsVisible);
		Assert.False(view.LoginDialogPanel.IsVisible);

		TestScene.Frames(2);
		Assert.True(UiScene.Find<TracksView>().IsVisible);
		Assert.True(LoginController.Instance.IsAuthenticated);
		Assert.Equal("Logger", UiScene.Find<TracksToolbarBinder>().DisplayNameLabel.Text);
		// After a successful login the dialog panel is visible again, ready for the next visit to
		// the login view.
		Assert.True(view.LoginDialogPanel.IsVisible);
		Assert.Equal("", TestScene.Errors.ToString());
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void RememberMeFillsTheFormNextTimeAndAutomaticSignInLogsIn(bool automatic)
	{
		TestScene.Start();
		TestScene.SignUp("l3@mail.example", "Remembered");
		TestScene.Restart();
		var form = UiScene.Find<LoginBinder>();
		form.EmailTextbox.TypeText("l3@mail.example");
		form.PasswordTextbox.TypeText("secret1");
		// Case true ticks only auto sign-in and case false only remember me. After the restart,
		// remember me is expected ticked in both cases, so ticking auto sign-in is expected to
		// tick remember me as well.
		form.RememberMeCheckbox.IsChecked = !automatic;
		form.AutoSignInCheckbox.IsChecked = automatic;
		form.AutoLoginCheckChanged();
		form.ValidateAndBeginLogin();
		TestScene.Frames(2);
		Application.Quit();

		TestScene.Restart();
		form = UiScene.Find<LoginBinder>();
		Assert.Equal("l3@mail.example", form.EmailTextbox.Text);
		Assert.Equal("secret1", form.PasswordTextbox.Text);
		Assert.True(form.RememberMeCheckbox.IsChecked);
		Assert.Equal(automatic, form.AutoSignInCheckbox.IsChecked);
		TestScene.Frames(2);
		// Only the automatic case reaches the tracks view and authenticates by itself; the
		// remember-me case stops at the filled form.
		Assert.Equal(automatic, UiScene.Find<TracksView>().IsVisible);
		Assert.Equal(automatic, LoginController.Instance.IsAuthenticated);
		Assert.Equal("", TestScene.Errors.ToString());
	}

	[Fact]
	public void SigningUpCreatesTheAccountAndSignsIn()
	{
		TestScene.Start();
		TestScene.SignUp("l4@mail.example", "Newcomer");
		var user = LoginController.Instance.UserInfo;
		Assert.True(UiScene.Find<TracksView>().IsVisible);
		Assert.True(LoginController.Instance.IsAuthenticated);
		Assert.True(user.HasLoggedIn);
		// Looks the new user up by id in the users controller to check the display name that was
		// stored.
		Assert.Equal("Newcomer", UsersController.Instance.Users[user.UserId].DisplayName);
		Assert.Equal("", TestScene.Errors.ToString());
	}

	[Theory]
	[InlineData("not-an-email", "secret1", "secret1", "Checker", true, "EmailErrorLabel")]
	[InlineData("c@mail.example", "short", "short", "Checker", true, "PasswordErrorLabel")]
	[InlineData("c@mail.example", "secret1", "secret2", "Checker", true, "RepeatPasswordErrorLabel")]
	[InlineData("c@mail.example", "secret1", "secret1", "Chk", true, "DisplayNameErrorLabel")]
	[InlineData("c@mail.example", "secret1", "secret1", "Checker", false, "AgreementErrorLabel")]
	public void AFailedCheckShowsItsErrorLabelAndSendsNothing(string email, string password, string repeat,
		string displayName, bool agree, string shown)
	{
		TestScene.Start();
		var form = SignUp(email, password, repeat, displayName, agree);
		foreach (var label in new[] { "EmailErrorLabel", "PasswordErrorLabel", "RepeatPasswordErrorLabel",
			"DisplayNameErrorLabel", "AgreementErrorLabel" })
		{
			// Reads each error label field of SignUpBinder by reflection as a GameObject; only the
			// one named in shown may be active. For example, the "Chk" case expects only
			// DisplayNameErrorLabel.
			Assert.Equal(label == shown, ((GameObject)typeof(SignUpBinder).GetField(label).GetValue(form)).activeSelf);
		}
		Assert.True(UiScene.Find<LoginView>().IsVisible);
		// No server message is shown and no login happens, which is how the test tells that
		// nothing was sent.
		Assert.False(UiScene.Find<LoginView>().LoginErrorLabel.IsVisible);
		Assert.False(LoginController.Instance.IsAuthenticated);
		Assert.Equal("", TestScene.Errors.ToString());
	}

	[Theory]
	[InlineData("taken@mail.example", null, "Invalid username or password")]
	[InlineData("taken@mail.example", "Other Name", "An account has already been created for taken@mail.example.")]
	[InlineData("other@mail.example", "Taken Name", "Display Name Taken Name is already taken.")]
	public void TheServersRefusalIsShownWithTheFormBack(string email, string displayName, string message)
	{
		TestScene.Start();
		TestScene.SignUp("taken@mail.example", "Taken Name");
		TestScene.Restart();
		if (displayName == null)
		{
			var form = UiScene.Find<LoginBinder>();
			form.EmailTextbox.TypeText(email);
			form.PasswordTextbox.TypeText("wrong12");
			form.ValidateAndBeginLogin();
			TestScene.Frames(2);
		}
		else
		{
			TestScene.SignUp(email, displayName);
		}
		var view = UiScene.Find<LoginView>();
		Assert.True(view.IsVisible);
		Assert.True(view.LoginErrorLabel.IsVisible);
		// StartsWith lets the label carry further text after the expected message.
		Assert.StartsWith(message, view.LoginErrorLabel.Text);
		Assert.True(view.LoginDialogPanel.IsVisible);
		Assert.False(view.LoggingInLabel.IsVisible);
		Assert.False(LoginController.Instance.IsAuthenticated);
		Assert.Equal("", TestScene.Errors.ToString());
	}

	[Fact]
	public void TheLinksOpenTheTermsAndThePrivacyPolicy()
	{
		TestScene.Start();
		UiScene.Find<SignUpBinder>().OpenTermsOfService();
		UiScene.Find<SignUpBinder>().OpenPrivacyPolicy();
		// Each link is checked by the OpenURL line it writes to the captured console.
		Assert.Contains("OpenURL: http://www.app-site.example/terms-of-service/", _log.ToString());
		Assert.Contains("OpenURL: http://www.app-site.example/privacy-policy/", _log.ToString());
	}

	[Fact]
	public void SigningUpForTheNewsletterSubscribesOnceAndARepeatIsAlreadySubscribed()
	{
		TestScene.Start();
		// Set before signing up, so that signing up also subscribes the address.
		UiScene.Find<SignUpBinder>().SubscribeNotifications = true;
		TestScene.SignUp("mc1@mail.example", "Reader");
		WaitForLog("Subscription succeeded for mc1@mail.example");
		Assert.True(Newsletter.IsSubscribed("mc1@mail.example"));

		// A second direct subscribe for the same address; the log is expected to report that it is
		// already subscribed.
		MailChimpController.Instance.SubscribeToUpdates("mc1@mail.example");
		WaitForLog("mc1@mail.example has already been subscribed");
		Assert.Equal("", TestScene.Errors.ToString());
	}

	[Fact]
	public void ApiTesterSubscribesItsUserAndAsksWhetherItsDisplayNameIsFree()
	{
		// Starts the scene with ApiTester added; the log must then show its subscription and its
		// display-name check.
		TestScene.Start(typeof(ApiTester));
		WaitForLog("Subscription succeeded for test.user@mail.example");
		Assert.True(Newsletter.IsSubscribed("test.user@mail.example"));
		// The callback name and its script data are expected on consecutive log lines.
		Assert.Contains("ValidateDisplayNameAvailableCallback" + Environment.NewLine + "scriptData : {\"Available\":true}", _log.ToString());
		Assert.Equal("", TestScene.Errors.ToString());
	}

	[Fact]
	public void TrackStorageTesterLogsInAndSavesATrack()
	{
		TestScene.Start();
		// Creates the account first, so the tester started by the restart has an account to log in
		// with.
		SignUp("test.user@mail.example", "PASSWORD_PLACEHOLDER", "PASSWORD_PLACEHOLDER", "Storage Tester", true);
		TestScene.Restart(typeof(TrackStorageTester));
		TestScene.Frames(4);
		// After four frames, exactly one track is expected in MyTracks, and Single throws
		// otherwise.
		var saved = RemoteTracksRepository.Instance.MyTracks.Single();
		Assert.Equal("Storage Test", saved.Name.Value);
		// A non-empty version id shows that the save completed.
		Assert.NotEqual("", saved.GetTrackVersionId());
		Assert.Equal("", TestScene.Errors.ToString());
	}

	/// <summary>
	/// Fills in the sign-up form as its property bindings would and presses the sign-up button.
	/// </summary>
	private static SignUpBinder SignUp(string email, string password, string repeat, string displayName, bool agree)
	{
		var form = UiScene.Find<SignUpBinder>();
		form.Email = email;
		form.Password = password;
		form.RepeatPassword = repeat;
		form.DisplayName = displayName;
		form.AgreeTermsOfUse = agree;
		form.ValidateAndBeginLogin();
		// Returns only after three frames, so callers assert on the form as it stands after the
		// attempt.
		TestScene.Frames(3);
		return form;
	}

	/// <summary>
	/// Steps frames while the newsletter request runs on its socket, for at most five seconds.
	/// </summary>
	private void WaitForLog(string text)
	{
		// At most 500 rounds of one frame plus a 10 ms sleep bounds the wait at about five
		// seconds, and the loop stops as soon as the text appears; the Contains below then fails
		// with the whole log if it never did.
		for (int i = 0; i < 500 && !_log.ToString().Contains(text); i++)
		{
			TestScene.Frames(1);
			Thread.Sleep(10);
		}
		Assert.Contains(text, _log.ToString());
	}
}
