/*
 * Abstract base that stores the injected native service bundle for its subclasses.
 */
namespace Shared {
    public abstract class NativeServiceUser {
        protected NativeServices nativeServices;
        public NativeServiceUser(NativeServices nativeServices) {
            this.nativeServices = nativeServices;
        }
    }
}
