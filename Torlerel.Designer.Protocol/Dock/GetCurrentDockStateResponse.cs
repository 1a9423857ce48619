/*
 * Returns the current dock state as a single Int32 under the key Value.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace Torlerel.Designer.Protocol.Dock
{
    public class GetCurrentDockStateResponse : Response
    {
        /// <summary>
        /// The state is one integer, unlike the anchor response, which returns four separate side
        /// flags.
        /// </summary>
        public  int  Value { get; set; }

        public GetCurrentDockStateResponse() 
        {
        }

        public GetCurrentDockStateResponse(IDataPipeReader reader) 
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
