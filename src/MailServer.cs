/*
 * Sends queued mails stored in App_Data/mails.xml on timers. Start gives each registered task its
 * own timer, and each tick loads the file, lets that task edit its root, then saves it.
 * Notice48Hour sends notices that are due and renames failed ones to resend, which ResendEmailTask
 * retries.
 */
namespace Bingo.Infrastructure.Emails
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Net.Mail;
	using System.Threading;
	using System.Xml.Linq;
	using Bingo.Infrastructure.Configurations;
	using QuasaLia.IxmeVia.Log;

	public class MailServer
	{
		public static readonly MailServer Instance = new MailServer();
		private readonly List<TimingMailTask> tasks = new List<TimingMailTask>();
		private readonly List<Timer> timers = new List<Timer>();

		public void AddTimingMailTask(TimingMailTask task)
		{
			tasks.Add(task);
		}

		public void Start()
		{
			foreach (TimingMailTask task in tasks)
			{
				// Interval is both the first delay and the period, in milliseconds; tasks added
				// after Start get no timer.
				timers.Add(new Timer(Run, task, task.Interval, task.Interval));
			}
		}

		// One task at a time: all share the one mail store.
		private void Run(object task)
		{
			lock (this)
			{
				try
				{
					string file = AppDomain.CurrentDomain.BaseDirectory + "App_Data/mails.xml";
					XDocument document = XDocument.Load(file);
					((TimingMailTask)task).Execute(document.Root);
					// Reached only if Execute returns, so a run that throws leaves the file
					// unchanged.
					document.Save(file);
				}
				catch (Exception ex)
				{
					Logger.WriteErrorLog(ex.ToString());
				}
			}
		}
	}

	public abstract class TimingMailTask
	{
		public readonly int Interval;
		private readonly string account;

		protected TimingMailTask(int interval, string account)
		{
			Interval = interval;
			this.account = account;
		}

		public abstract void Execute(XElement mails);

		protected bool Send(XElement mail)
		{
			try
			{
				// The sender is the setting named by account; only SMTP failures return false, and
				// other exceptions reach Run.
				new SmtpClient(BingoConfiguration.Get("smtp")).Send(BingoConfiguration.Get(account), (string)mail.Attribute("to"), (string)mail.Attribute("subject"), (string)mail.Attribute("body"));
				return true;
			}
			catch (SmtpException ex)
			{
				Logger.WriteErrorLog(ex.ToString());
				return false;
			}
		}
	}

	public class Notice48Hour : TimingMailTask
	{
		public Notice48Hour(int interval, string account) : base(interval, account)
		{
		}

		public override void Execute(XElement mails)
		{
			// ToList snapshots the matches, so removing or renaming inside the loop does not
			// disturb enumeration; a notice due in 30 hours, or already past, qualifies.
			foreach (XElement notice in mails.Elements("notice").Where(n => (DateTime)n.Attribute("time") <= DateTime.Now.AddHours(48)).ToList())
			{
				if (Send(notice))
				{
					notice.Remove();
				}
				else
				{
					notice.Name = "resend";
				}
			}
		}
	}

	public class ResendEmailTask : TimingMailTask
	{
		public ResendEmailTask(int interval, string account) : base(interval, account)
		{
		}

		public override void Execute(XElement mails)
		{
			// Remove evaluates the filtered sequence first, sending each resend once; only sent
			// ones are removed, and failures stay for the next tick.
			mails.Elements("resend").Where(Send).Remove();
		}
	}
}
