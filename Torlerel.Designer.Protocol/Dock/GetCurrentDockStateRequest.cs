/*
 * Carries a session id and an untyped value for the dock state query. Matching read and write
 * steps move both over a data pipe.
 */
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace Torlerel.Designer.Protocol.Dock
{
    public class GetCurrentDockStateRequest : Request
    {
        public SessionId SessionId { get; set; }

        /// <summary>
        /// Because the type is object, this value goes through ReadObject and WriteObject rather
        /// than a typed call.
        /// </summary>
        public  object  Value { get; set; }

        public GetCurrentDockStateRequest() 
        {
        }

        public GetCurrentDockStateRequest(IDataPipeReader reader) 
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader) 
        {
            this.SessionId = reader.ReadSessionId("SessionId");
            this.Value = reader.ReadObject("Value");
        }

        protected override void WriteProperties(IDataPipeWriter writer) 
        {
            // Uses the same keys and order as ReadProperties.
            writer.Write("SessionId", this.SessionId);
            writer.WriteObject("Value", this.Value);
        }
    }
}
