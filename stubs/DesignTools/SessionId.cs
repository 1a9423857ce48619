// Stand-in for the designer SDK (Microsoft.DotNet.DesignTools): written from this project's call
// sites, with only the members they use.
using System;

namespace Microsoft.DotNet.DesignTools.Protocol
{
    /// <summary>
    /// Names one designer session; the host hands it out when it registers the session.
    /// </summary>
    public readonly struct SessionId : IEquatable<SessionId>
    {
        private readonly Guid _value;

        public SessionId(Guid value)
        {
            _value = value;
        }

        public bool Equals(SessionId other) => _value == other._value;

        public override bool Equals(object obj) => obj is SessionId other && Equals(other);

        public override int GetHashCode() => _value.GetHashCode();

        public override string ToString() => _value.ToString("N");
    }
}
