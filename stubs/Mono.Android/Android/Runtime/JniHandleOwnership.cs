// Stands in for Mono.Android's Android.Runtime.JniHandleOwnership: how a wrapper takes over a Java handle.
namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2,
        DoNotRegister = 16
    }
}
