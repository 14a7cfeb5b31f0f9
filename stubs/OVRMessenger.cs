// Stand-in for the OVR SDK's messenger: its table of event listeners, and Cleanup(), which empties it.
using System;
using System.Collections.Generic;

static public class OVRMessenger {
	static public Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

	static public void Cleanup() {
		eventTable.Clear();
	}
}
