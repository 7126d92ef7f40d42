/*
 * Mails certificate errors over SMTP while throttling how many are sent. A counting window opens
 * at the first error and lasts ExceptionLoggingInterval. Early errors in a window each get a plain
 * mail; later ones get a high-priority summary only at escalating counts. The window start,
 * counter and limit are shared state updated under a lock, while building and sending the mail
 * happen outside it.
 */
using System;
using System.Text;
using System.Net.Mail;
using Velsara.CertValidator.Interfaces;

namespace Velsara.CertValidator.Classes
{
    public class EmailCertificateErrorLogger : ICertificateErrorLogger
    {
        public string SmtpHost { get; set; }
        public int SmtpPort { get; set; }
        public string EmailTo { get; set; }
        public string EmailFrom { get; set; }
        public string Website { get; set; }

        /// <summary>
        /// Start of the current counting window; null until the first error.
        /// </summary>
        private DateTime? FirstExceptionTime { get; set; }
        private int ExceptionCountSinceFirstOne { get; set; }

        public TimeSpan ExceptionLoggingInterval { get; set; }
        /// <summary>
        /// With the defaults of 10 and 2, errors 1 to 9 in a window each send a plain mail, and
        /// summaries go out at errors 10, 20, 40 and so on.
        /// </summary>
        public int BasicExceptionLoggingLimit { get; set; }
        public decimal ExceptionLoggingLimitMultiplier { get; set; }

        private int? _actualExceptionLoggingLimit;
        /// <summary>
        /// Count at which the next summary is sent; starts at BasicExceptionLoggingLimit and is
        /// multiplied after each summary with truncation, e.g. multiplier 1.5 from 10 gives 15,
        /// then 22.
        /// </summary>
        private int ActualExceptionLoggingLimit
        {
            get
            {
                if (!_actualExceptionLoggingLimit.HasValue)
                {
                    _actualExceptionLoggingLimit = BasicExceptionLoggingLimit;
                }
                return _actualExceptionLoggingLimit.Value;
            }
            set => _actualExceptionLoggingLimit = value;
        }

        private readonly object mLock = new object();

        public EmailCertificateErrorLogger(string smtpHost, int smtpPort, string emailTo, string emailFrom, string website)
        {
            SmtpHost = smtpHost;
            SmtpPort = smtpPort;
            EmailTo = emailTo;
            EmailFrom = emailFrom;
            Website = website;

            ExceptionLoggingInterval = new TimeSpan(0, 0, seconds: 600); // 10 minutes
            ExceptionLoggingLimitMultiplier = 2;

            ExceptionCountSinceFirstOne = 0;
            BasicExceptionLoggingLimit = 10;
        }

        public void LogError(string message, string details)
        {
            MailMessage mailMessage = null;
            DateTime? actualFirstExceptionTime;
            int actualExceptionCountSinceFirstOne;
            int actualExceptionLoggingLimit;

            // The window restarts once the current time passes its start plus the interval,
            // resetting count and limit; values are copied to locals so the mail below uses one
            // consistent snapshot.
            lock (mLock)
            {
                if (FirstExceptionTime != null)
                {
                    if (DateTime.Now > FirstExceptionTime + ExceptionLoggingInterval)
                    {
                        FirstExceptionTime = DateTime.Now;
                        ExceptionCountSinceFirstOne = 0;
                        ActualExceptionLoggingLimit = BasicExceptionLoggingLimit;
                    }
                }
                else
                {
                    FirstExceptionTime = DateTime.Now;
                    ExceptionCountSinceFirstOne = 0;
                    ActualExceptionLoggingLimit = BasicExceptionLoggingLimit;
                }

                ExceptionCountSinceFirstOne++;
                actualFirstExceptionTime = FirstExceptionTime;
                actualExceptionCountSinceFirstOne = ExceptionCountSinceFirstOne;
                actualExceptionLoggingLimit = ActualExceptionLoggingLimit;

                // The limit is raised after its snapshot is taken, so this error still sends a
                // summary and the next summary needs the new, larger count.
                if (ExceptionCountSinceFirstOne == ActualExceptionLoggingLimit)
                {
                    ActualExceptionLoggingLimit = (int)(ActualExceptionLoggingLimit * ExceptionLoggingLimitMultiplier);
                }
            }
       
            // Counts below the basic limit send a plain mail; otherwise only a count equal to the
            // snapshot limit sends a summary, and every other error is dropped.
            if (actualExceptionCountSinceFirstOne < BasicExceptionLoggingLimit)
            {
                mailMessage = new MailMessage(EmailFrom, EmailTo)
                {
                    Subject = "Certificate Validator Message",
                    Body = Website + "\n" + message + "\n" + details
                };
            }
            else if (actualExceptionCountSinceFirstOne == actualExceptionLoggingLimit)
            {
                // Subject and body give the error count, the window length in seconds and the
                // window start, followed by the same text a plain mail carries.
                string subject = string.Format("!!! Validace certifikátů - {0}. výjimka během {1} sekund !!!", actualExceptionCountSinceFirstOne, ExceptionLoggingInterval.TotalSeconds);
                var body = new StringBuilder();
                body.Append("==========\n");
                body.AppendFormat("Při validaci certifikátů nastala od {0} již {1}. výjimka!\n", actualFirstExceptionTime.Value.ToString("yyyy-MM-dd HH:mm:ss"), actualExceptionCountSinceFirstOne);
                body.Append("==========\n\n");
                body.Append(Website + "\n" + message + "\n" + details);

                mailMessage = new MailMessage(EmailFrom, EmailTo)
                {
                    Subject = subject,
                    Body = body.ToString(),
                    Priority = MailPriority.High,
                };
            }

            // Sending is synchronous and outside the lock; nothing here catches an exception from
            // Send, so an SMTP failure reaches the caller of LogError.
            if (mailMessage != null)
            {
                var client = new SmtpClient()
                {
                    Port = this.SmtpPort,
                    DeliveryMethod = SmtpDeliveryMethod.Network,
                    Host = this.SmtpHost,
                };

                using (client)
                    client.Send(mailMessage);
            }
        }
    }
}
