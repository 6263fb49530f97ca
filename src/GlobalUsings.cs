// Unity's compiler reached nested namespaces through a using of their parent; these aliases keep the scripts as they are.
global using DBObj = AssemblyCSharp.DBObj;
global using UVUtils = AssemblyCSharp.UVUtils;
global using Reference = AssemblyCSharp.Reference;
global using LogInterface = AssemblyCSharp.Debug.LogInterface;
