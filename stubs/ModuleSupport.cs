// Stand-in for the C++/CLI module start-up support: the exceptions a mixed-mode module throws when
// its initialization fails, and the uninitializer that runs the module's cleanup handlers and its
// _atexit_m functions when the module unloads.
using System;
using System.Collections.Generic;

/// <summary>The module's initialization failed.</summary>
internal class ModuleLoadException : Exception
{
	public ModuleLoadException(string message) : base(message)
	{
	}

	public ModuleLoadException(string message, Exception innerException) : base(message, innerException)
	{
	}
}

/// <summary>Handling a failed initialization failed in turn; both exceptions are kept.</summary>
internal class ModuleLoadExceptionHandlerException : ModuleLoadException
{
	public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException) : base(message, innerException)
	{
		NestedException = nestedException;
	}

	public Exception NestedException { get; }
}

/// <summary>
/// Holds the handlers to run when the module unloads. Unload runs each once, last added first
/// (a handler added while unloading runs too). The host calls Unload when it unloads the module;
/// otherwise it runs when the application domain unloads or the process exits.
/// </summary>
internal sealed class ModuleUninitializer
{
	internal static readonly ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();

	private readonly List<EventHandler> handlers = new List<EventHandler>();

	private ModuleUninitializer()
	{
		AppDomain.CurrentDomain.DomainUnload += (sender, e) => Unload();
		AppDomain.CurrentDomain.ProcessExit += (sender, e) => Unload();
	}

	internal void AddHandler(EventHandler handler)
	{
		lock (handlers)
		{
			handlers.Add(handler);
		}
	}

	internal void Unload()
	{
		while (true)
		{
			EventHandler handler;
			lock (handlers)
			{
				if (handlers.Count == 0)
				{
					return;
				}
				handler = handlers[handlers.Count - 1];
				handlers.RemoveAt(handlers.Count - 1);
			}
			handler(null, EventArgs.Empty);
		}
	}
}
