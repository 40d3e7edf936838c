/*
 * Strange command that sends a colour to a light endpoint over HTTP and reports back through a
 * callback. ResponseParser passes true to the callback without reading the headers, the body or
 * the success flag.
 */
using System;
using Assets.scripts.mastermind.hol.chat;
using Assets.scripts.mastermind.hol.net;
using mastermind.core.net;
using mastermind.core.util;
using strange.extensions.command.impl;

namespace Assets.scripts.mastermind.hol.chat.commands
{
	public class LightCommand : Command
	{
		private string _color;
		private Action< bool > _callback;

		public LightCommand (string color, Action<bool> callback)
		{
			_color = color;
			_callback = callback;
		}
		public override void Execute() 
		{
			// FindObjectOfType gives null when no UnityServerRequest is in the scene, so one must
			// be loaded before Execute.
			IServerRequest r = UnityEngine.Object.FindObjectOfType< UnityServerRequest >();
			// The host comes from the settings (LightUrl); the path stays the same.
			string url = String.Format ("{0}/light/token=aaaa&text={1}", AppSettings.Instance.Settings.LightUrl, _color);

			r.StartRequest (url, ResponseParser, null, null, null);
		}
		private void ResponseParser(bool success, System.Collections.Generic.Dictionary<string,string> headers, byte[] response)
		{
			_callback (true);
		}
	}
}
