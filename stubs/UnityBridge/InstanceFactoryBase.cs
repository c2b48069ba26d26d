// Stand-in for Unity's UnityEngine.Internal.InstanceFactoryBase: the base of the generated factories
// through which the native player creates managed objects.
namespace UnityEngine.Internal
{
    public abstract class InstanceFactoryBase
    {
        /// <summary>Factories that only hold static thunks create nothing.</summary>
        public virtual object CreateInstance()
        {
            return null;
        }
    }
}
