/*
 * Reports the Anchor value to the client as four booleans. HandleRequest tries three sources in
 * order. First comes the value the client sent. Next comes the first Torlerel.AnchorStyles-typed
 * property found on any component of the session's designer host. Last comes Top|Left. Whichever
 * source wins is split into flags by ApplyValue. Conversion and per-property read failures are
 * absorbed locally, and any other exception ends in an empty response, while Log records each step
 * only when DesignerLogSwitch is on.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Torlerel.Designer.Protocol.Anchor;

namespace Torlerel.Designer.Server.Anchor.Endpoints
{
    [ExportRequestHandler("Anchor_GetCurrentAnchorState")]
    internal class GetCurrentAnchorStateHandler : RequestHandler<GetCurrentAnchorStateRequest, GetCurrentAnchorStateResponse>
    {
        public override GetCurrentAnchorStateResponse HandleRequest(GetCurrentAnchorStateRequest request)
        {
            // Worked out before the try so the entry log shows what the client sent; a null Value
            // never converts and always falls through to the host search.
            string valueTypeName = request.Value == null ? "null" : request.Value.GetType().FullName;
            Log($"=== GetCurrentAnchorState 进入: SessionId={request.SessionId}, Value 类型={valueTypeName}");

            try
            {
                var response = new GetCurrentAnchorStateResponse();

                // 1. 优先使用 Client 传过来的 value(通常就是当前属性实际值)
                if (TryConvertToInt32(request.Value, out int intValue))
                {
                    // A Value of 0 also converts successfully, so it yields all four flags false
                    // instead of triggering the search.
                    Log($"使用 Client 传入的 value 解析位值={intValue}");
                    ApplyValue(response, intValue);
                    return response;
                }

                // 2. 退路:遍历所有控件的属性查找 Anchor 类型的属性值
                Log("传入 value 无法解析为位值，回退遍历查找 Anchor 属性");
                // A null host skips the search and goes straight to the Top|Left default.
                var designerHost = GetDesignerHost(request.SessionId);
                if (designerHost != null)
                {
                    var val = FindAnchorValue(designerHost);
                    if (val.HasValue)
                    {
                        Log($"遍历找到 Anchor 属性位值={val.Value}");
                        ApplyValue(response, val.Value);
                        return response;
                    }
                }

                // 3. 仍然找不到则返回默认值: Anchor = Top|Left
                Log("未找到 Anchor 属性值，使用默认值 Top|Left");
                // Only Top and Left are set.
                ApplyValue(response, (int)(global::Torlerel.AnchorStyles.Top | global::Torlerel.AnchorStyles.Left));
                return response;
            }
            catch (Exception ex)
            {
                Log($"HandleRequest 异常: {ex.GetType().FullName}: {ex.Message}\r\n{ex.StackTrace}");
                // The fresh response carries the type's initial flags, not the Top|Left default
                // used when nothing is found.
                return new GetCurrentAnchorStateResponse();
            }
        }

        /// <summary>
        /// Each flag bit is tested on its own, so combinations decode independently: Top|Right sets
        /// Top and Right and leaves Bottom and Left false. Bits outside these four are ignored.
        /// </summary>
        private static void ApplyValue(GetCurrentAnchorStateResponse response, int intValue)
        {
            // Top(1) | Bottom(2) | Left(4) | Right(8)
            response.Top = (intValue & (int)global::Torlerel.AnchorStyles.Top) != 0;
            response.Bottom = (intValue & (int)global::Torlerel.AnchorStyles.Bottom) != 0;
            response.Left = (intValue & (int)global::Torlerel.AnchorStyles.Left) != 0;
            response.Right = (intValue & (int)global::Torlerel.AnchorStyles.Right) != 0;
        }

        /// <summary>
        /// Accepts anything Convert.ToInt32 handles, such as a boxed enum, a numeric type or a
        /// numeric string. Null, a non-numeric string, an unconvertible object or an out-of-range
        /// number gives false with result 0.
        /// </summary>
        private static bool TryConvertToInt32(object? value, out int result)
        {
            result = 0;
            if (value == null) return false;
            try
            {
                result = Convert.ToInt32(value);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 遍历所有组件的属性,查找 Torlerel.AnchorStyles 类型的值
        /// </summary>
        private static int? FindAnchorValue(IDesignerHost designerHost)
        {
            // Returns on the first match in container and property order, so with several anchored
            // components only the first one's value is reported.
            foreach (IComponent component in designerHost.Container.Components)
            {
                var properties = TypeDescriptor.GetProperties(component);
                foreach (PropertyDescriptor prop in properties)
                {
                    object propValue;
                    try
                    {
                        propValue = prop.GetValue(component);
                    }
                    catch
                    {
                        // A property whose getter throws is skipped rather than ending the whole
                        // search.
                        continue;
                    }
                    // Matches the runtime type by its full name string; the null check also skips
                    // properties that currently hold no value.
                    if (propValue != null && propValue.GetType().FullName == "Torlerel.AnchorStyles")
                    {
                        // This conversion is not guarded, so a failure here propagates to the
                        // catch in HandleRequest.
                        return Convert.ToInt32(propValue);
                    }
                }
            }
            return null;
        }

        private static void Log(string message)
        {
            if (!Torlerel.Designer.Protocol.DesignerLogSwitch.Enabled) return;
            try
            {
                var logPath = @"D:\AnchorEditor_Server_V2.txt";
                var timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                var logEntry = $"[{timestamp}] [SERVER-HANDLER] {message}\r\n";
                // Each call reopens and appends to the file. The empty catch swallows any I/O
                // failure so logging cannot break a request.
                File.AppendAllText(logPath, logEntry);
            }
            catch { }
        }
    }
}
