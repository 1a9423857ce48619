/*
 * Turns the integer chosen in the client's Dock editor into a Torlerel.DockStyle and returns it as
 * the response's Result. The input is masked to its low three bits before the cast. Log appends
 * each step to the Dock editor's file when DesignerLogSwitch is on.
 */
using System;
using System.ComponentModel;
using System.IO;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Torlerel.Designer.Protocol.Dock;

namespace Torlerel.Designer.Server.Dock.Endpoints
{
    /// <summary>
    /// Handles the "Dock_SetDockValue" request by turning the editor's integer into a
    /// Torlerel.DockStyle for the client.
    /// </summary>
    [ExportRequestHandler("Dock_SetDockValue")]
    internal class SetDockValueHandler : RequestHandler<SetDockValueRequest, SetDockValueResponse>
    {
        public override SetDockValueResponse HandleRequest(SetDockValueRequest request)
        {
            Log($"=== SetDockValue 进入: SessionId={request.SessionId}, Value={request.Value}");

            var response = new SetDockValueResponse();
            try
            {
                // Keeps the low three bits, so any input maps into 0 to 7; for example 13 & 7 = 5
                // and -1 & 7 = 7. A number in that range that matches no DockStyle member still
                // casts without error.
                int intValue = request.Value & 7;
                var dockStyle = (global::Torlerel.DockStyle)intValue;

                response.Result = dockStyle;
                Log($"构造 Torlerel.DockStyle 枚举: {dockStyle}");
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
                var logPath = @"D:\DockEditor_Server_V2.txt";
                var timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                var logEntry = $"[{timestamp}] [SERVER-HANDLER] {message}\r\n";
                File.AppendAllText(logPath, logEntry);
            }
            catch { }
        }
    }
}
