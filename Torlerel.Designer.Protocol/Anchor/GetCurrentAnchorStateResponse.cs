/*
 * Returns four independent anchor side flags (top, bottom, left and right) and moves them over a
 * data pipe as named booleans.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace Torlerel.Designer.Protocol.Anchor
{
    public class GetCurrentAnchorStateResponse : Response
    {
        /// <summary>
        /// Each side is its own flag, so one response can hold any combination, from no sides to
        /// all four.
        /// </summary>
        public  bool  Top { get; set; }

        public  bool  Bottom { get; set; }

        public  bool  Left { get; set; }

        public  bool  Right { get; set; }

        public GetCurrentAnchorStateResponse() 
        {
        }

        public GetCurrentAnchorStateResponse(IDataPipeReader reader) 
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader) 
        {
            this.Top = reader.ReadBoolean("Top");
            this.Bottom = reader.ReadBoolean("Bottom");
            this.Left = reader.ReadBoolean("Left");
            this.Right = reader.ReadBoolean("Right");
        }

        protected override void WriteProperties(IDataPipeWriter writer) 
        {
            // Keys and order match ReadProperties exactly; keep them in step when adding or
            // renaming a side.
            writer.Write("Top", this.Top);
            writer.Write("Bottom", this.Bottom);
            writer.Write("Left", this.Left);
            writer.Write("Right", this.Right);
        }
    }
}
