using System;
using System.Threading.Tasks;
using GeneratedCommon.Perf.Serialization;

namespace GeneratedCommon.Perf
{
    /// <summary>
    /// Valueless placeholder: every instance equals every other and all share hash 0.
    /// </summary>
    public struct Dummy : IEquatable<Dummy>
    {
        public bool Equals(Dummy other) => true;
        public override bool Equals(object obj) => obj is Dummy;
        public override int GetHashCode() => 0;
        public static bool operator ==(Dummy a, Dummy b) => true;
        public static bool operator !=(Dummy a, Dummy b) => false;

        public struct Shapes : SActivator<Dummy>, SRead<Dummy>, SWrite<Dummy>
        {
            public Dummy CreateInstance(int discriminator) => default(Dummy);

            /// <summary>
            /// Always yields default; the result says whether the parser found a null token.
            /// </summary>
            public bool Read(ref Parser p, ref Dummy x, Indexes i = default)
            {
                x = default(Dummy);
                return p.ReadNull();
            }

            public void Write(ref Formatter f, ref Dummy x, Indexes i = default) => f.WriteNull();
        }
    }

    public static class DummyExtensions
    {
        /// <summary>
        /// The continuation runs on completion whether the task succeeded, faulted or was
        /// cancelled; a fault or cancellation is rethrown, otherwise the result is default. ExecuteSynchronously
        /// lets it run on the completing thread.
        /// </summary>
        public static Task<Dummy> AsDummy(this Task t) =>
            t.ContinueWith(c => { c.GetAwaiter().GetResult(); return default(Dummy); }, TaskContinuationOptions.ExecuteSynchronously);
    }
}
