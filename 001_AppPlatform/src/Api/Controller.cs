/*
 * Base class whose ServiceClient property asks Resolver for an IServiceClient on every read.
 */
using App.Platform.Ioc;

namespace App.Platform.Api {
    using Network;
        
    public class Controller {
        protected IServiceClient ServiceClient => Resolver.Resolve<IServiceClient>();
    }
}
