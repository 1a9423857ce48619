/*
 * Sends a session id and an integer anchor value. Both are read and written as typed fields, not
 * as objects.
 */
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace Torlerel.Designer.Protocol.Anchor
{
    public class SetAnchorValueRequest : Request
    {
        public SessionId SessionId { get; set; }

        /// <summary>
        /// This is an int, unlike the object Value in the state request, so it goes through
        /// ReadInt32 and the typed Write.
        /// </summary>
        public  int  Value { get; set; }

        public SetAnchorValueRequest() 
        {
        }

        public SetAnchorValueRequest(IDataPipeReader reader) 
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader) 
        {
            this.SessionId = reader.ReadSessionId("SessionId");
            this.Value = reader.ReadInt32("Value");
        }

        protected override void WriteProperties(IDataPipeWriter writer) 
        {
            // Uses the same keys and order as ReadProperties.
            writer.Write("SessionId", this.SessionId);
            writer.Write("Value", this.Value);
        }
    }
}
