// Stands in for Mono.Android's Java.Lang.Boolean: a boxed Java boolean.
namespace Java.Lang
{
    public sealed class Boolean : Object
    {
        public static readonly Boolean True = new Boolean(true);

        public static readonly Boolean False = new Boolean(false);

        private readonly bool value;

        public Boolean(bool value)
        {
            this.value = value;
        }

        public bool BooleanValue()
        {
            return value;
        }
    }
}
