/*
 * Polls the keyboard each frame and runs the handler of every enabled trigger whose key went down,
 * with Ctrl optionally required. Start installs the play toggle and the save and revert shortcuts.
 * The whole check can be switched off through KeyCommandsEnabled.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class KeyCommandController : SingletonBehaviour<KeyCommandController>
{
    public readonly List<KeyTrigger> _triggers = new List<KeyTrigger>();

    public void Start()
    {
        KeyCommandsEnabled = true;

        AddKeyTrigger(KeyCode.Space, Commands.TogglePlay);
        // Save and revert fire only with Ctrl held (CheckInvokeTrigger reads RequireCtrl).
        AddKeyTrigger(KeyCode.F5, true, Commands.SaveChanges);
        AddKeyTrigger(KeyCode.F9, true, Commands.RevertChanges);
    }

    public void AddKeyTrigger(KeyCode key, Notification handler)
    {
        AddKeyTrigger(key, false, handler);
    }

    public void SetKeyTriggerEnabled(KeyCode key, bool isEnabled)
    {
    	// First throws if no trigger has this key. If several triggers share the key, only the
    	// earliest added one changes.
    	_triggers.First (trigger => trigger.Key == key).Enabled = isEnabled;
    }

    private void AddKeyTrigger(KeyCode key, bool ctrl, Notification handler)
    {
        _triggers.Add(new KeyTrigger(key, handler, ctrl));
    }

    public bool KeyCommandsEnabled { get; set; }

    public void Update()
    {
        if (!KeyCommandsEnabled)
        {
            return;
        }
        
        foreach (var trigger in _triggers)
        {
            CheckInvokeTrigger(trigger);
        }
    }

    private static void CheckInvokeTrigger(KeyTrigger trigger)
    {
        // GetKeyDown is true only in the frame the key is pressed, so holding a key fires once.
        // Either Ctrl key satisfies RequireCtrl.
        if (Input.GetKeyDown(trigger.Key) && trigger.Enabled
            && (!trigger.RequireCtrl || Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)))
        {
            trigger.Invoke();
        }
    }
}

public class KeyTrigger
{
    private readonly Notification _handler;

    public KeyTrigger(KeyCode key, Notification handler) : this(key, handler, false)
    {
    }

    public KeyTrigger(KeyCode key, Notification handler, bool ctrl)
    {
        Key = key;
        _handler = handler;
        RequireCtrl = ctrl;
        // Triggers start enabled.
        Enabled = true;
    }

    public KeyCode Key { get; private set; }

    public bool RequireCtrl { get; private set; }

    public bool Enabled { get; set; }

    public void Invoke()
    {
        _handler.Invoke();
    }
}
