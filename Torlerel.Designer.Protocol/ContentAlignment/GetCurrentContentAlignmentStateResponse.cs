/*
 * Returns the current content alignment as a single Int32 under the key Value.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace Torlerel.Designer.Protocol.ContentAlignment
{
    public class GetCurrentContentAlignmentStateResponse : Response
    {
        /// <summary>
        /// The state comes back as a plain integer, read with ReadInt32, not as an untyped object.
        /// </summary>
        public  int  Value { get; set; }

        public GetCurrentContentAlignmentStateResponse() 
        {
        }

        public GetCurrentContentAlignmentStateResponse(IDataPipeReader reader) 
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader) 
        {
            this.Value = reader.ReadInt32("Value");
        }

        protected override void WriteProperties(IDataPipeWriter writer) 
        {
            writer.Write("Value", this.Value);
        }
    }
}
