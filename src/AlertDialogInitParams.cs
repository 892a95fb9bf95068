using System;

/// <summary>
/// A ShowAlert call kept for later, while the alert is not there yet or is already open.
/// </summary>
public class AlertDialogInitParams
{
	public string captionKey;
	public string messageKey;
	public string[] btnKeys;
	public Action[] actions;

	public AlertDialogInitParams(string captionKey, string messageKey, string[] btnKeys, Action[] actions)
	{
		this.captionKey = captionKey;
		this.messageKey = messageKey;
		this.btnKeys = btnKeys;
		this.actions = actions;
	}
}
