/*
 * Pairs a name with a type so both serve together as a key: two instances are equal when Type
 * matches and Name compares ordinally equal.
 */
namespace AdReporting
{
    internal class NamedType
    {
        public string Name { get; set; }

        public System.Type Type { get; set; }

        public override int GetHashCode()
        {
            // A null Name or Type contributes 0 here.
            return (Name != null ? Name.GetHashCode() : 0) * 397 ^ (Type != null ? Type.GetHashCode() : 0);
        }

        public override bool Equals(object obj)
        {
            var other = obj as NamedType;

            if (other == null)
            {
                return false;
            }

            if (Type == other.Type)
            {
                return string.Equals(Name, other.Name);
            }

            return false;
        }
    }
}
