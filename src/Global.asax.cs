/*
 * Hooks the ASP.NET application and session lifecycle, but every handler is empty, so requests,
 * authentication, errors and session start or end pass through with no added behavior. The only
 * work done is building an empty component container when an instance is constructed.
 */
namespace UseCustomColumn {
	using System;
	using System.ComponentModel;
	using System.Web;
	using System.Web.SessionState;

	/// <summary>
	/// Global Application class 
	/// </summary>
	public class Global : System.Web.HttpApplication {
		/// <summary> 
		/// Required Designer variable
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Each instance builds its own container here, before any lifecycle handler on it can run;
		/// nothing in this class adds components to it, so it stays empty.
		/// </summary>
		public Global() {
			InitializeComponent();
		}	
        		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the source code editor
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent() {    
			components = new System.ComponentModel.Container();
		}
#region component initialize
	/// <summary>
	/// Event handler for Application start
	/// </summary>
  	public void Application_Start(Object sender, EventArgs e) {
	}

	/// <summary>
	/// Event handler for Session start
	/// </summary>
	public void Session_Start(Object sender, EventArgs e) {
	}

	/// <summary>
	/// Event handler for Application BeginRequest
	/// </summary>
	public void Application_BeginRequest(Object sender, EventArgs e) {
	}
	
	/// <summary>
	/// Event handler for Application AuthenticateRequest method
	/// </summary>
	public void Application_AuthenticateRequest(Object sender, EventArgs e) {
	}

	/// <summary>
	/// Event handler for Application error
	/// </summary>
	public void Application_Error(Object sender, EventArgs e) {
	}

	/// <summary>
	/// Event handler for Session end
	/// </summary>
	public void Session_End(Object sender, EventArgs e) {
	}

	/// <summary>
	/// Event handler for Application end
	/// </summary>
	public void Application_End(Object sender, EventArgs e) {
	}	
		#endregion
	}
}
