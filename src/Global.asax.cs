using System;
using System.Web;
using System.Web.UI;
using System.Web.SessionState;
using System.Web.Routing;

namespace RequiredBoundFieldDemo {
	public class Global : System.Web.HttpApplication {
		/// <summary>
		/// Left empty; no routes or startup work are registered for this demo.
		/// </summary>
		void Application_Start(object sender, EventArgs e) {
		}

		void Application_End(object sender, EventArgs e) {
			//  Code that runs on application shutdown

		}

		void Application_Error(object sender, EventArgs e) {
			// Code that runs when an unhandled error occurs

		}

		void Session_Start(object sender, EventArgs e) {
			// Code that runs when a new session is started

		}

		/// <summary>
		/// Left empty; fires only with in-process session state, so nothing placed here runs under
		/// StateServer or SQLServer.
		/// </summary>
		void Session_End(object sender, EventArgs e) {
			// Code that runs when a session ends. 
			// Note: The Session_End event is raised only when the sessionstate mode
			// is set to InProc in the Web.config file. If session mode is set to StateServer 
			// or SQLServer, the event is not raised.

		}
	}
}
