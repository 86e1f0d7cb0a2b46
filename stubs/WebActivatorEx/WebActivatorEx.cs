// Stand-in for the WebActivatorEx package, which no registry here serves: it runs the start methods
// that the site's assemblies name when ASP.NET starts, and their shutdown methods when the application ends.
using System;
using System.Linq;
using System.Reflection;
using System.Web.Compilation;

[assembly: System.Web.PreApplicationStartMethod(typeof(WebActivatorEx.ActivationManager), "Run")]

namespace WebActivatorEx
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class PreApplicationStartMethodAttribute : Attribute
    {
        public PreApplicationStartMethodAttribute(Type type, string methodName)
        {
            Type = type;
            MethodName = methodName;
        }

        public Type Type { get; }
        public string MethodName { get; }

        public void InvokeMethod()
        {
            Type.GetMethod(MethodName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, null);
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class ApplicationShutdownMethodAttribute : PreApplicationStartMethodAttribute
    {
        public ApplicationShutdownMethodAttribute(Type type, string methodName) : base(type, methodName) { }
    }

    public static class ActivationManager
    {
        public static void Run()
        {
            var assemblies = BuildManager.GetReferencedAssemblies().Cast<Assembly>().ToList();
            // Runs in the order found; this stub has no Order setting, unlike WebActivatorEx,
            // which sorts start methods by it.
            foreach (var a in assemblies.SelectMany(x => x.GetCustomAttributes<PreApplicationStartMethodAttribute>()))
            {
                if (!(a is ApplicationShutdownMethodAttribute))
                {
                    a.InvokeMethod();
                }
            }
            AppDomain.CurrentDomain.DomainUnload += (s, e) =>
            {
                foreach (var a in assemblies.SelectMany(x => x.GetCustomAttributes<ApplicationShutdownMethodAttribute>()))
                {
                    a.InvokeMethod();
                }
            };
        }
    }
}
