/*
 * Reports a control's dock style to the designer client as an integer. HandleRequest first tries
 * to read the client-supplied value as an int. Failing that, it gets the session's designer host
 * and scans its components for a DockStyle-typed property, and as a last step it falls back to
 * DockStyle.None. Each step is logged through Log, which writes only when DesignerLogSwitch is
 * enabled.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Torlerel.Designer.Protocol;
using Torlerel.Designer.Protocol.Dock;

namespace Torlerel.Designer.Server.Dock.Endpoints
{
    /// <summary>
    /// Returns the dock value as an int; 0 is reported when nothing is found, and an exception
    /// yields a default response.
    /// </summary>
    [ExportRequestHandler("Dock_GetCurrentDockState")]
    internal class GetCurrentDockStateHandler
        : RequestHandler<GetCurrentDockStateRequest, GetCurrentDockStateResponse>
    {
        public override GetCurrentDockStateResponse HandleRequest(GetCurrentDockStateRequest request)
        {
            // Only the log line uses this, and a null value is shown as the text null rather than
            // dereferenced.
            var valueDesc = request.Value == null ? "null" : request.Value.GetType().FullName;
            Log($"=== GetCurrentDockState 进入: SessionId={request.SessionId}, Value 类型={valueDesc}");

            try
            {
                var response = new GetCurrentDockStateResponse();

                // Any value Convert.ToInt32 accepts, including an enum or numeric string, is taken
                // as the dock value directly.
                if (TryConvertToInt32(request.Value, out var dockValue))
                {
                    Log($"使用 Client 传入的 value 解析停靠值={dockValue}");
                    // For example, a Value of "5" or a DockStyle enum member converts and is
                    // returned as is, without consulting the designer host; no check is made that
                    // the number is a defined DockStyle member.
                    response.Value = dockValue;
                    return response;
                }

                // 回退遍历 DesignerHost 查找 Dock 属性
                Log("传入 value 无法解析为枚举整数值，回退遍历查找 Dock 属性");

                // A null host skips the component scan and goes straight to the None default.
                var designerHost = GetDesignerHost(request.SessionId);
                if (designerHost != null)
                {
                    var dockInt = FindDockValue(designerHost);
                    if (dockInt.HasValue)
                    {
                        Log($"遍历找到 Dock 属性停靠值={dockInt.Value}");
                        response.Value = dockInt.Value;
                        return response;
                    }
                }

                Log("未找到 Dock 属性值，使用默认值 None");
                response.Value = (int)global::Torlerel.DockStyle.None;
                return response;
            }
            catch (Exception ex)
            {
                // The type, message and stack trace are logged before returning, so the caller
                // never sees the exception.
                Log($"HandleRequest 异常: {ex.GetType().FullName}: {ex.Message}\r\n{ex.StackTrace}");
                return new GetCurrentDockStateResponse();
            }
        }

        /// <summary>
        /// Returns false for null and for any value Convert.ToInt32 rejects, such as non-numeric
        /// text, out-of-range numbers or non-convertible objects, leaving result at 0; a boolean
        /// true converts to 1.
        /// </summary>
        private static bool TryConvertToInt32(object value, out int result)
        {
            result = 0;
            if (value == null)
            {
                return false;
            }

            try
            {
                result = System.Convert.ToInt32(value);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 遍历 DesignerHost.Container.Components，找 DockStyle 属性值。
        /// 返回其整型值，未找到时返回 null。
        /// </summary>
        private static int? FindDockValue(IDesignerHost designerHost)
        {
            // The first property of type Torlerel.DockStyle on any component wins, which need not
            // be the control being edited.
            foreach (IComponent component in designerHost.Container.Components)
            {
                var descriptors = TypeDescriptor.GetProperties(component);
                foreach (PropertyDescriptor descriptor in descriptors)
                {
                    object dockValue;
                    try
                    {
                        // A getter that throws skips only that property, and the scan goes on with
                        // the next one.
                        dockValue = descriptor.GetValue(component);
                    }
                    catch
                    {
                        continue;
                    }

                    // Matching by full type name rather than typeof lets any type with that name
                    // qualify, whichever assembly it came from.
                    if (dockValue != null && dockValue.GetType().FullName == "Torlerel.DockStyle")
                    {
                        return Convert.ToInt32(dockValue);
                    }
                }
            }

            return null;
        }

        private static void Log(string message)
        {
            // With logging disabled this returns before any formatting or file access, and write
            // failures are swallowed so logging cannot break a request.
            if (!DesignerLogSwitch.Enabled) return;
            try
            {
                const string LogPath = @"D:\DockEditor_Server_V2.txt";
                var ts = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                var line = $"[{ts}] [SERVER-HANDLER] {message}\r\n";
                System.IO.File.AppendAllText(LogPath, line);
            }
            catch { }
        }
    }
}
