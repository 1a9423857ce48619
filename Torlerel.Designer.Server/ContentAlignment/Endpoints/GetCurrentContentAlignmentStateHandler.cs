/*
 * Reports the current ContentAlignment to the client as a plain integer. HandleRequest tries three
 * sources in order and stores the first one found in Value without decoding it. First comes the
 * value the client sent. Next comes the first Torlerel.ContentAlignment-typed property on any
 * component of the session's designer host. Last comes MiddleLeft. Failures while converting or
 * reading a single property are absorbed locally, and any other exception gives an empty response.
 * Log appends each step to this editor's own file when DesignerLogSwitch is on.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Torlerel.Designer.Protocol.ContentAlignment;

namespace Torlerel.Designer.Server.ContentAlignment.Endpoints
{
    [ExportRequestHandler("ContentAlignment_GetCurrentState")]
    internal class GetCurrentContentAlignmentStateHandler : RequestHandler<GetCurrentContentAlignmentStateRequest, GetCurrentContentAlignmentStateResponse>
    {
        public override GetCurrentContentAlignmentStateResponse HandleRequest(GetCurrentContentAlignmentStateRequest request)
        {
            // Worked out before the try so the entry log shows what the client sent; a null Value
            // always falls through to the host search.
            string valueTypeName = request.Value == null ? "null" : request.Value.GetType().FullName;
            Log($"=== GetCurrentContentAlignmentState 进入: SessionId={request.SessionId}, Value 类型={valueTypeName}");

            try
            {
                var response = new GetCurrentContentAlignmentStateResponse();

                // 1. 优先使用 client 传过来的 value(当前属性实际值)
                if (TryConvertToInt32(request.Value, out int intValue))
                {
                    Log($"使用 Client 传入的 value 解析对齐值={intValue}");
                    // The integer is passed through unchecked, so a number matching no
                    // ContentAlignment member reaches the client as is, and 0 also counts as a
                    // found value.
                    response.Value = intValue;
                    return response;
                }

                // 2. 退路:遍历所有控件的属性查找 ContentAlignment 类型的属性值
                Log("传入 value 无法解析为枚举整数值，回退遍历查找 ContentAlignment 属性");
                // A null host skips the search and goes straight to the MiddleLeft default.
                var designerHost = GetDesignerHost(request.SessionId);
                if (designerHost != null)
                {
                    var val = FindContentAlignmentValue(designerHost);
                    if (val.HasValue)
                    {
                        Log($"遍历找到 ContentAlignment 属性对齐值={val.Value}");
                        response.Value = val.Value;
                        return response;
                    }
                }

                // 3. 仍然找不到则返回默认值:MiddleLeft = 1<<4 = 16
                Log("未找到 ContentAlignment 属性值，使用默认值 MiddleLeft");
                // Reached when no value could be read.
                response.Value = (int)global::Torlerel.ContentAlignment.MiddleLeft;
                return response;
            }
            catch (Exception ex)
            {
                Log($"HandleRequest 异常: {ex.GetType().FullName}: {ex.Message}\r\n{ex.StackTrace}");
                // An exception yields a fresh response with its default Value, not the MiddleLeft
                // fallback.
                return new GetCurrentContentAlignmentStateResponse();
            }
        }

        /// <summary>
        /// Succeeds for whatever Convert.ToInt32 accepts, such as a boxed enum or a numeric string.
        /// Null, a non-numeric string or an out-of-range number returns false with result 0.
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
        /// 遍历所有组件的属性,查找 Torlerel.ContentAlignment 类型的值
        /// </summary>
        private static int? FindContentAlignmentValue(IDesignerHost designerHost)
        {
            // Returns on the first match in container and property order, so only the first
            // component holding a ContentAlignment is reported.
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
                        // A property whose getter throws is skipped rather than ending the search.
                        continue;
                    }
                    // Compares the runtime type's full name as a string; null property values are
                    // skipped.
                    if (propValue != null && propValue.GetType().FullName == "Torlerel.ContentAlignment")
                    {
                        // This conversion is unguarded, so a failure here reaches the catch in
                        // HandleRequest.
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
                var logPath = @"D:\ContentAlignmentEditor_Server_V2.txt";
                var timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                var logEntry = $"[{timestamp}] [SERVER-HANDLER] {message}\r\n";
                // Every entry reopens the file, and the empty catch swallows any I/O error so
                // logging never breaks a request.
                File.AppendAllText(logPath, logEntry);
            }
            catch { }
        }
    }
}
