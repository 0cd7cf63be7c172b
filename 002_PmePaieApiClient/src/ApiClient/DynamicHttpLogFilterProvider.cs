/*
 * Lets HTTP logging from Microsoft.Extensions.Logging be switched on and off at run time. Each
 * logger the provider creates checks the static IsHttpLoggingEnabled flag on every call, so a
 * change applies at once, even to loggers made earlier. Enabled messages are passed on to log4net.
 */
using log4net;
using Microsoft.Extensions.Logging;
using System;

namespace PmePaieApiClient.ApiClient;

public class DynamicHttpLogFilterProvider : ILoggerProvider, ISupportExternalScope
{
    /// <summary>
    /// Volatile, so a change made on one thread is seen by loggers running on other threads.
    /// </summary>
    public static volatile bool IsHttpLoggingEnabled;

    private IExternalScopeProvider? _scopeProvider;

    public ILogger CreateLogger(string categoryName)
    {
        return new DynamicHttpLogger(
            category: categoryName,
            enabled: () => IsHttpLoggingEnabled,
            scopeProvider: _scopeProvider
        );
    }

    public void Dispose() { }

    public void SetScopeProvider(IExternalScopeProvider scopeProvider)
    {
        _scopeProvider = scopeProvider;
    }
}

public class DynamicHttpLogger : ILogger
{
    private readonly string _category;
    private readonly Func<bool> _enabled;
    private readonly IExternalScopeProvider? _scopeProvider;

    public DynamicHttpLogger(string category, Func<bool> enabled, IExternalScopeProvider? scopeProvider)
    {
        _category = category;
        _enabled = enabled;
        _scopeProvider = scopeProvider;
    }

    public IDisposable BeginScope<TState>(TState state)
        => _scopeProvider?.Push(state) ?? NullScope.Instance;

    /// <summary>
    /// The level is ignored: when enabled, every level passes, and Trace and Debug both end up as
    /// log4net Debug.
    /// </summary>
    public bool IsEnabled(LogLevel logLevel) => _enabled();

    public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception, Func<TState, Exception?, string> formatter)
    {
        if (!IsEnabled(logLevel))
            return;

        // All categories go to the one log4net logger named after ApiClientManager, so the file
        // appender on the root receives them.
        var log4NetLogger = LogManager.GetLogger(typeof(ApiClientManager));
        var message = formatter(state, exception) ?? "";
                    
        switch (logLevel)
        {
            case LogLevel.Critical:
                log4NetLogger.Fatal(message);
                break;
            case LogLevel.Error:
                log4NetLogger.Error(message);
                break;
            case LogLevel.Warning:
                log4NetLogger.Warn(message);
                break;
            case LogLevel.Information:
                log4NetLogger.Info(message);
                break;
            default:
                log4NetLogger.Debug(message);
                break;
        }

    }

    private class NullScope : IDisposable
    {
        public static NullScope Instance { get; } = new();
        public void Dispose() { }
    }
}
