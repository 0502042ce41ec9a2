/*
 * Entry point for setting up and using logging: Configure attaches appenders to an assembly's
 * log4net repository and GetLogger returns wrapped loggers. Every wrapped logger reads the
 * IsExceptionEnabled switch on each write.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using ILog = Torritix.Asimov.Logger.ILog;
using IAppender = log4net.Appender.IAppender;
using MemoryAppender = log4net.Appender.MemoryAppender;
using BasicConfigurator = log4net.Config.BasicConfigurator;
using Torritix.Asimov.Logger.Appender;
using Hierarchy = log4net.Repository.Hierarchy.Hierarchy;
using ILoggerRepository = log4net.Repository.ILoggerRepository;
using LoggerManager = log4net.Core.LoggerManager;

namespace Torritix.Asimov.Logger
{
    public static class LogManager
    {
        public static bool IsExceptionEnabled { get; set; } = true;

        public static ILog GetLogger(Type type)
        {
            return new Log(log4net.LogManager.GetLogger(type));
        }

        public static void Configure(Assembly assembly, params LogAppender[] logAppenderArray)
        {
            Hierarchy hierarchy = (Hierarchy)LoggerManager.GetRepository(assembly);
            // Opening the root to All leaves all level filtering to the appenders and their
            // filters.
            hierarchy.Root.Level = log4net.Core.Level.All;

            List<IAppender> list = new List<IAppender>();
            foreach (var logAppender in logAppenderArray)
            {
                list.Add(logAppender.BaseAppender);
                // Each appender's OnLoad runs right after its log4net appender is collected,
                // before any appender is attached to the root.
                logAppender.OnLoad();
            }

            // Appenders are added to the root logger, and the repository is marked as configured.
            BasicConfigurator.Configure(hierarchy, list.ToArray());
        }

        public static void RemoveAppender(Assembly assembly, params LogAppender[] logAppenderArray)
        {
            // Each appender is detached from the root and closed. An exception ends the loop and
            // is discarded, which leaves any later appenders attached.
            try
            {
                var hierarchy = (Hierarchy)log4net.LogManager.GetRepository();
                var root = hierarchy.Root;

                foreach (var logAppender in logAppenderArray)
                {
                    root.RemoveAppender(logAppender.BaseAppender);
                    logAppender.BaseAppender.Close();
                }
            }
            catch(Exception)
            {
            }
        }

        public static MemoryAppender GetMemoryAppender(Assembly assembly)
        {
            // Single throws unless the repository holds exactly one MemoryAppender.
            return log4net.LogManager.GetRepository(assembly).GetAppenders().OfType<MemoryAppender>().Single();
        }
    }
}
