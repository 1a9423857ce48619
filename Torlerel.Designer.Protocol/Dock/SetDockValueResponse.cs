/*
 * Returns one untyped result from the set-dock call. It is written with WriteObject and read back
 * with ReadObject under the key Result.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace Torlerel.Designer.Protocol.Dock
{
    public class SetDockValueResponse : Response
    {
        /// <summary>
        /// Because the type is object, the receiver must cast the result to whatever type the
        /// sender stored.
        /// </summary>
        public object Result { get; set; }

        public SetDockValueResponse()
        {
        }

        public SetDockValueResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            this.Result = reader.ReadObject("Result");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("Result", this.Result);
        }
    }
}
