/*
 * Casts the integer chosen in the client's ContentAlignment editor straight to
 * Torlerel.ContentAlignment and returns it as the response's Result. Unlike the Anchor and Dock
 * handlers, it applies no mask. Log appends each step to the ContentAlignment editor's file when
 * DesignerLogSwitch is on.
 */
using System;
using System.ComponentModel;
using System.IO;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace Torlerel.Designer.Server.ContentAlignment.Endpoints
{
    using Torlerel.Designer.Protocol.ContentAlignment;

    /// <summary>
    /// Handles the "ContentAlignment_SetValue" request by casting the editor's integer straight to
    /// Torlerel.ContentAlignment.
    /// </summary>
    [ExportRequestHandler("ContentAlignment_SetValue")]
    internal class SetContentAlignmentValueHandler : RequestHandler<SetContentAlignmentValueRequest, SetContentAlignmentValueResponse>
    {
        public override SetContentAlignmentValueResponse HandleRequest(SetContentAlignmentValueRequest request)
        {
            Log($"=== SetContentAlignmentValue 进入: SessionId={request.SessionId}, Value={request.Value}");

            var response = new SetContentAlignmentValueResponse();
            try
            {
                // A C# enum cast does not validate its input, so an integer matching no member
                // becomes an enum holding that number rather than failing.
                var contentAlignment = (global::Torlerel.ContentAlignment)request.Value;
                response.Result = contentAlignment;
                Log($"构造 Torlerel.ContentAlignment 枚举: {contentAlignment}");
            }
            catch (Exception ex)
            {
                Log($"HandleRequest 异常: {ex.GetType().FullName}: {ex.Message}\r\n{ex.StackTrace}");
            }
            // If an exception was logged, the response still returns with Result never assigned.
            return response;
        }

        private static void Log(string message)
        {
            if (!Torlerel.Designer.Protocol.DesignerLogSwitch.Enabled) return;
            try
            {
                var logPath = @"D:\ContentAlignmentEditor_Server_V2.txt";
                var timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                var logEntry = $"[{timestamp}] [SERVER-HANDLER] {message}\r\n";
                File.AppendAllText(logPath, logEntry);
            }
            catch { }
        }
    }
}
