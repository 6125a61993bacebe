// Stand-in for the Unity engine: WWW and WWWForm, answered in process by the servers given to Host.Route (no network).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class WWWForm {
		readonly Dictionary<string, string> _fields = new Dictionary<string, string>();

		public void AddField(string fieldName, string value) { _fields[fieldName] = value; }

		public IReadOnlyDictionary<string, string> fields { get { return _fields; } }
	}

	// Answered at the start of the next Host.Frame.
	public class WWW {
		readonly string url;
		readonly Dictionary<string, string> form;

		public WWW(string url, WWWForm form) {
			this.url = url;
			this.form = form == null ? new Dictionary<string, string>() : new Dictionary<string, string>(form.fields);
			text = "";
			Host.requests.Add(this);
		}

		public bool isDone { get; private set; }
		public string error { get; private set; }
		public string text { get; private set; }

		// The route with the longest matching root gets the path after the root; null or an exception is an error.
		internal void Answer() {
			string root = null;
			foreach (string r in Host.routes.Keys)
				if (url.StartsWith(r, StringComparison.Ordinal) && (root == null || r.Length > root.Length)) root = r;
			if (root == null) {
				error = "Cannot resolve destination host: " + url;
			}
			else {
				try {
					string reply = Host.routes[root](url.Substring(root.Length), form);
					if (reply == null) error = "No reply from " + url;
					else text = reply;
				}
				catch (Exception e) {
					error = e.Message;
				}
			}
			isDone = true;
		}
	}
}
