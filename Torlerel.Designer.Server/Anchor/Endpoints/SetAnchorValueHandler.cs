/*
 * Converts the integer chosen in the client's Anchor editor into a Torlerel.AnchorStyles and
 * returns it as the response's Result. Only the four flag bits are kept, and anything above them
 * is dropped before the cast. Log appends each step to the Anchor editor's file when
 * DesignerLogSwitch is on.
 */
using System;
using System.ComponentModel;
using System.IO;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace Torlerel.Designer.Server.Anchor.Endpoints
{
    using Torlerel.Designer.Protocol.Anchor;

    /// <summary>
    /// Handles the "Anchor_SetAnchorValue" request by turning the editor's integer into a
    /// Torlerel.AnchorStyles.
    /// </summary>
    [ExportRequestHandler("Anchor_SetAnchorValue")]
    internal class SetAnchorValueHandler : RequestHandler<SetAnchorValueRequest, SetAnchorValueResponse>
    {
        public override SetAnchorValueResponse HandleRequest(SetAnchorValueRequest request)
        {
            Log($"=== SetAnchorValue 进入: SessionId={request.SessionId}, Value={request.Value}");

            var response = new SetAnchorValueResponse();
            try
            {
                // AnchorStyles: Top=1, Bottom=2, Left=4, Right=8(最大组合 15)
                int intValue = request.Value & 15;
                // For example 21 & 15 = 5, which by the bit values above is Top|Left, and -1 & 15
                // = 15, so any input lands in 0 to 15.
                var anchor = (global::Torlerel.AnchorStyles)intValue;

                response.Result = anchor;
                Log($"构造 Torlerel.AnchorStyles 枚举: {anchor}");
            }
            catch (Exception ex)
            {
                Log($"HandleRequest 异常: {ex.GetType().FullName}: {ex.Message}\r\n{ex.StackTrace}");
            }
            // If an exception was logged, the response still goes back with Result never assigned.
            return response;
        }

        private static void Log(string message)
        {
            if (!Torlerel.Designer.Protocol.DesignerLogSwitch.Enabled) return;
            try
            {
                var logPath = @"D:\AnchorEditor_Server_V2.txt";
                var timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                var logEntry = $"[{timestamp}] [SERVER-HANDLER] {message}\r\n";
                File.AppendAllText(logPath, logEntry);
            }
            catch { }
        }
    }
}
