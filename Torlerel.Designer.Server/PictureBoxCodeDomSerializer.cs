/*
 * Post-processes the base serialization of a Torlerel PictureBox. Each RotationOriginPoint
 * assignment whose value is a cast of a GetObject resource lookup becomes an inline new PointF(x,
 * y), built from the control's current origin. Other statements keep their content and order, and
 * values that are not a PictureBox go straight to the base serializer.
 */
using System.CodeDom;
using System.ComponentModel.Design.Serialization;
using Microsoft.DotNet.DesignTools.Serialization;
using Torlerel.Controls;

namespace Torlerel.Designer.Server
{
    public class PictureBoxCodeDomSerializer : CodeDomSerializer
    {
        public override object Serialize(IDesignerSerializationManager manager, object value)
        {
            if (!(value is PictureBox pb)) return base.Serialize(manager, value);
            // If the base result is not a statement collection, an empty collection is returned
            // and nothing is replaced.
            var result = base.Serialize(manager, value) as CodeStatementCollection
                ?? new CodeStatementCollection();

            // 保存值
            var savedOrigin = pb.RotationOriginPoint;

            // 处理 RotationOriginPoint: _obj.RotationOriginPoint = ((PointF)(manager.GetObject("xxx")));
            // 直接生成 new PointF(x, y) 初始化
            for (int i = 0; i < result.Count; i++)
            {
                var stmt = result[i] as CodeAssignStatement;
                if (stmt == null) continue;

                var prop = stmt.Left as CodePropertyReferenceExpression;
                if (prop == null || prop.PropertyName != "RotationOriginPoint")
                    continue;

                var right = stmt.Right;
                // Only cast expressions qualify; an assignment already written another way is left
                // unchanged.
                if (!(right is CodeCastExpression)) continue;

                // 提取内层的 manager.GetObject(...) 调用
                var cast = (CodeCastExpression)right;
                // Only the method name is checked, so any GetObject call inside the cast
                // qualifies.
                if (!IsGetObjectCall(cast.Expression))
                    continue;

                // 生成 new PointF(x, y) 替换
                var pf = new CodeObjectCreateExpression(
                    new CodeTypeReference(typeof(System.Drawing.PointF)),
                    new CodePrimitiveExpression(savedOrigin.X),
                    new CodePrimitiveExpression(savedOrigin.Y));

                // Replaced at the same index, so statement order and count stay the same.
                result[i] = new CodeAssignStatement(stmt.Left, pf);
            }

            return result;
        }

        private static bool IsGetObjectCall(CodeExpression expression)
        {
            var mi = expression as CodeMethodInvokeExpression;
            return mi != null && mi.Method.MethodName == "GetObject";
        }
    }
}
