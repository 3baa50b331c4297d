// Stands in for Mono.Android's Android.OS.StrictMode: the process's VM policy, kept as set (nothing checks it here).
namespace Android.OS
{
    public sealed class StrictMode : Java.Lang.Object
    {
        private static VmPolicy vmPolicy = new VmPolicy.Builder().Build();

        public static VmPolicy GetVmPolicy()
        {
            return vmPolicy;
        }

        public static void SetVmPolicy(VmPolicy policy)
        {
            vmPolicy = policy;
        }

        public sealed class VmPolicy : Java.Lang.Object
        {
            private VmPolicy()
            {
            }

            public sealed class Builder : Java.Lang.Object
            {
                public VmPolicy Build()
                {
                    return new VmPolicy();
                }
            }
        }
    }
}
