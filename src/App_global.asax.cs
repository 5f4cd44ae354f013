/*
 * ASP.NET application class that, when the application starts, loads the Bingo configuration file
 * and registers two timed mail tasks with the shared mail server before starting it. Its other
 * lifecycle handlers do nothing. A small factory class builds new instances of the application
 * class.
 */
namespace ASP {
    using System;
    using System.Web;
    using System.Web.SessionState;
    using Bingo.Infrastructure.Configurations;
    using Bingo.Infrastructure.Emails;
    using QuasaLia.IxmeVia.Log;
    using System.Configuration;

    public class global_asax : System.Web.HttpApplication
    {
        protected System.Web.Profile.DefaultProfile Profile
        {
            get
            {
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }

        #region 应用程序的事件处理模板
        void Application_Start(Object sender, EventArgs e)
		{
			// 在应用程序启动时运行的代码
			string configFile = Server.MapPath("~/configs/bingo.config");
			try
			{
				// Configure runs only when no configuration is loaded yet, so an existing setup is
				// kept.
				if (!BingoConfiguration.Initialized)
					BingoConfiguration.Configure(configFile);
				// A missing or non-numeric PollingInterval makes int.Parse throw. Control then
				// jumps to the catch, so the later task and Start are skipped.
				MailServer.Instance.AddTimingMailTask(new Notice48Hour(int.Parse(ConfigurationManager.AppSettings["PollingInterval"].ToString()), "no-reply"));
				MailServer.Instance.AddTimingMailTask(new ResendEmailTask(int.Parse(ConfigurationManager.AppSettings["ResendPollingInterval"]), "no-reply"));
				// Both tasks are added before Start is called.
				MailServer.Instance.Start();
			}
			catch (Exception ex)
			{
				// A failure is only logged, and the application keeps running without the mail
				// server started.
				Logger.WriteErrorLog(ex.ToString());
			}
		}

		void Application_End(Object sender, EventArgs e)
		{
			//  在应用程序关闭时运行的代码
        }
        
		void Application_Error(Object sender, EventArgs e)
		{
			// 在出现未处理的错误时运行的代码
        }

		void Session_Start(Object sender, EventArgs e)
		{
			// 在新会话启动时运行的代码
        }

		void Session_End(Object sender, EventArgs e)
		{
			// 在会话结束时运行的代码。 
			// 注意: 只有在 Web.config 文件中的 sessionstate 模式设置为
			// InProc 时，才会引发 Session_End 事件。如果会话模式设置为 StateServer 
			// 或 SQLServer，则不引发该事件。

		}
        #endregion
    }
}
namespace __ASP {
    // 运行时编写的类型
    internal class FastObjectFactory_app_global_asax {
        
        private FastObjectFactory_app_global_asax() {
        }
        
        // 运行时编写的函数/属性
        private static object Create_ASP_global_asax() {
            return new ASP.global_asax();
        }
    }
}
