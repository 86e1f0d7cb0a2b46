// Stand-in for the Ninject.Web.Common package (and the part of Ninject.MVC5 that hands the kernel to MVC),
// which no registry here serves: the Bootstrapper keeps one kernel for the application, and the modules
// end each request's scope and run the HTTP modules that the kernel binds.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Ninject.Activation.Caching;

namespace Ninject.Web.Common
{
    public class Bootstrapper
    {
        private static IKernel kernelInstance;

        public IKernel Kernel
        {
            get { return kernelInstance; }
        }

        public void Initialize(Func<IKernel> createKernelCallback)
        {
            kernelInstance = createKernelCallback();
            DependencyResolver.SetResolver(t => kernelInstance.TryGet(t), t => kernelInstance.GetAll(t));
        }

        public void ShutDown()
        {
            kernelInstance?.Dispose();
            kernelInstance = null;
        }
    }

    public class OnePerRequestHttpModule : IHttpModule
    {
        public void Init(HttpApplication context)
        {
            context.EndRequest += (s, e) => new Bootstrapper().Kernel?.Components.Get<ICache>().Clear(HttpContext.Current);
        }

        public void Dispose() { }
    }

    public class NinjectHttpModule : IHttpModule
    {
        private List<IHttpModule> httpModules = new List<IHttpModule>();

        public void Init(HttpApplication context)
        {
            httpModules = new Bootstrapper().Kernel.GetAll<IHttpModule>().ToList();
            httpModules.ForEach(m => m.Init(context));
        }

        public void Dispose()
        {
            httpModules.ForEach(m => m.Dispose());
        }
    }

    public class HttpApplicationInitializationHttpModule : IHttpModule
    {
        private readonly Func<IKernel> lazyKernel;

        public HttpApplicationInitializationHttpModule(Func<IKernel> lazyKernel)
        {
            this.lazyKernel = lazyKernel;
        }

        public void Init(HttpApplication context)
        {
            lazyKernel().Inject(context);
        }

        public void Dispose() { }
    }
}
