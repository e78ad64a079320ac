internal class ModuleLoadException : System.Exception { public ModuleLoadException(string m):base(m){} public ModuleLoadException(string m, System.Exception e):base(m,e){} }
internal class ModuleLoadExceptionHandlerException : ModuleLoadException { public ModuleLoadExceptionHandlerException(string m, System.Exception e, System.Exception n):base(m,e){} }
