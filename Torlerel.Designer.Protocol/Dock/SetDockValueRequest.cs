/*
 * Sends a session id and an integer dock value. Both are read and written as typed fields over a
 * data pipe.
 */
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace Torlerel.Designer.Protocol.Dock
{
    public class SetDockValueRequest : Request
    {
        public SessionId SessionId { get; set; }

        /// <summary>
        /// The int type means ReadInt32 and the typed Write are used, matching the int returned by
        /// the dock state response.
        /// </summary>
        public  int  Value { get; set; }

        public SetDockValueRequest() 
        {
        }

        public SetDockValueRequest(IDataPipeReader reader) 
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
            // Uses the same keys and order as ReadProperties; change the two methods together.
            writer.Write("SessionId", this.SessionId);
            writer.Write("Value", this.Value);
        }
    }
}
