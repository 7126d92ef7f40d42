// Stand-in for Serilog.Sinks.Xamarin's Android sink: on a device WriteTo.AndroidLog() writes to the
// system log (logcat); this host's system log is its standard error, one "priority/tag: message"
// line an event, as logcat prints them.
using System;
using System.IO;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;
using Serilog.Formatting.Display;

namespace Serilog
{
    public static class AndroidLogSinkExtensions
    {
        const string DefaultTemplate = "{Message:l}{NewLine:l}{Exception:l}";

        public static LoggerConfiguration AndroidLog(this LoggerSinkConfiguration sinkConfiguration,
            LogEventLevel restrictedToMinimumLevel = LevelAlias.Minimum, string outputTemplate = DefaultTemplate, IFormatProvider formatProvider = null) =>
            sinkConfiguration.Sink(new AndroidLogSink(new MessageTemplateTextFormatter(outputTemplate, formatProvider)), restrictedToMinimumLevel);

        sealed class AndroidLogSink : ILogEventSink
        {
            readonly MessageTemplateTextFormatter formatter;

            internal AndroidLogSink(MessageTemplateTextFormatter formatter) { this.formatter = formatter; }

            public void Emit(LogEvent logEvent)
            {
                var text = new StringWriter();
                formatter.Format(logEvent, text);
                var tag = logEvent.Properties.TryGetValue("SourceContext", out var source) ? source.ToString().Trim('"') : "Serilog";
                var priority = logEvent.Level switch
                {
                    LogEventLevel.Verbose => 'V',
                    LogEventLevel.Debug => 'D',
                    LogEventLevel.Information => 'I',
                    LogEventLevel.Warning => 'W',
                    LogEventLevel.Error => 'E',
                    _ => 'F',
                };
                Console.Error.WriteLine(priority + "/" + tag + ": " + text.ToString().TrimEnd());
            }
        }
    }
}
