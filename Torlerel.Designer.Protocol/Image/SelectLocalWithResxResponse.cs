/*
 * Returns one untyped result from the local-with-resx selection. It is written with WriteObject
 * and read back with ReadObject.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace Torlerel.Designer.Protocol.Image
{
    public class SelectLocalWithResxResponse : Response
    {
        /// <summary>
        /// Because the type is object, the receiver must cast the result to the type the sender
        /// stored under the key Result.
        /// </summary>
        public object Result { get; set; }

        public SelectLocalWithResxResponse()
        {
        }

        public SelectLocalWithResxResponse(IDataPipeReader reader)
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
