/*
 * Serializes a Torlerel TableLayoutPanel by appending to the base serializer's statements one
 * Controls.Add(child, column, row) call per child found in each cell. The panel's
 * splitter-distance and minimum-size texts follow as property assignments. Deserialize reverses
 * the placement: before base deserialization it collects the column and row of each named child
 * from those Add calls, then moves each child into the recorded cell. Children are written and
 * looked up by field name, which links the two directions.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using Microsoft.DotNet.DesignTools.Serialization;
using Torlerel.Controls;

namespace Torlerel.Designer.Server
{
    /// <summary>
    /// 轻量 CodeDom 序列化器：序列化子控件到单元格的归属关系，以及行列分隔与最小尺寸文本。
    /// 
    /// 生成的 InitializeComponent 语句形如：
    ///   tableLayoutPanel1.Controls.Add(pictureBox1, 0, 0);
    /// 
    /// 反序列化时把子项从原单元格移到正确的单元格。
    /// </summary>
    public class TableLayoutPanelCodeDomSerializer : CodeDomSerializer
    {
        public override object Serialize(IDesignerSerializationManager manager, object value)
        {
            if (!(value is Torlerel.Controls.TableLayoutPanel tlp))
                return base.Serialize(manager, value);

            // The base statements come first, so the placement calls and text assignments are
            // appended after them.
            var result = base.Serialize(manager, value) as CodeStatementCollection
                ?? new CodeStatementCollection();

            // With no expression from the manager, this.<name> is used, or this.tableLayoutPanel
            // when the panel has no name either.
            CodeExpression panelRef = GetExpression(manager, value)
                ?? new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), manager.GetName(value) ?? "tableLayoutPanel");

            CodeExpression controlsRef = new CodePropertyReferenceExpression(panelRef, nameof(Torlerel.Controls.TableLayoutPanel.Controls));

            // Row-major walk: a 2 by 2 grid emits Add calls with (column, row) arguments (0,0),
            // (1,0), (0,1), (1,1).
            for (int row = 0; row < tlp.RowCount; row++)
            {
                for (int col = 0; col < tlp.ColumnCount; col++)
                {
                    var cell = tlp.GetPanel(col, row);
                    // Positions where GetPanel returns no cell get no statements.
                    if (cell == null) continue;

                    foreach (Control child in cell.Controls)
                    {
                        TryAddChildStatement(manager, result, controlsRef, child, col, row);
                    }

                    // 再遍历基类 Controls 集合，补充不在单元格 Controls 中的子控件。
                    var children = ((System.Windows.Forms.Control)cell).Controls;
                    // The inherited collection is read through the WinForms Control base; children
                    // already emitted from the cell's own Controls are skipped so each is written
                    // once per cell.
                    foreach (var item in children)
                    {
                        if (!(item is Control child) || cell.Controls.Contains(child))
                            continue;
                        TryAddChildStatement(manager, result, controlsRef, child, col, row);
                    }
                }
            }

            // Splitter texts are written only when the grid has a splitter, that is more than one
            // column or row. The minimum-size texts below are always written.
            if (tlp.ColumnCount > 1 || tlp.RowCount > 1)
            {
                // The texts are written as string literals exactly as the panel reports them.
                result.Add(new CodeAssignStatement(
                    new CodePropertyReferenceExpression(panelRef, nameof(Torlerel.Controls.TableLayoutPanel.ColumnSplitterDistancesText)),
                    new CodePrimitiveExpression(tlp.ColumnSplitterDistancesText)));
                result.Add(new CodeAssignStatement(
                    new CodePropertyReferenceExpression(panelRef, nameof(Torlerel.Controls.TableLayoutPanel.RowSplitterDistancesText)),
                    new CodePrimitiveExpression(tlp.RowSplitterDistancesText)));
            }

            // Minimum-size texts are emitted even for a one-by-one grid.
            result.Add(new CodeAssignStatement(
                new CodePropertyReferenceExpression(panelRef, nameof(Torlerel.Controls.TableLayoutPanel.ColumnMinSizesText)),
                new CodePrimitiveExpression(tlp.ColumnMinSizesText)));
            result.Add(new CodeAssignStatement(
                new CodePropertyReferenceExpression(panelRef, nameof(Torlerel.Controls.TableLayoutPanel.RowMinSizesText)),
                new CodePrimitiveExpression(tlp.RowMinSizesText)));

            return result;
        }

        private bool TryAddChildStatement(
            IDesignerSerializationManager manager,
            CodeStatementCollection statements,
            CodeExpression controlsRef,
            Control child,
            int column,
            int row)
        {
            // A child with no resolvable reference is not emitted.
            CodeExpression childRef = ResolveChildReference(manager, child);
            if (childRef == null)
                return false;

            // Example: pictureBox1 in column 2, row 0 yields
            // tableLayoutPanel1.Controls.Add(pictureBox1, 2, 0), the three-argument form
            // Deserialize looks for.
            statements.Add(new CodeExpressionStatement(
                new CodeMethodInvokeExpression(
                    controlsRef,
                    "Add",
                    childRef,
                    new CodePrimitiveExpression(column),
                    new CodePrimitiveExpression(row))));
            // The returned flag only reports whether a statement was added.
            return true;
        }

        private CodeExpression ResolveChildReference(IDesignerSerializationManager manager, Control child)
        {
            // Tries, in order, the manager's expression, the manager's name and the control's own
            // Name, the latter two as this.<name> field references.
            var expression = GetExpression(manager, child);
            if (expression != null)
                return expression;

            var serializedName = manager.GetName(child);
            if (!string.IsNullOrEmpty(serializedName))
                return new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), serializedName);

            var controlName = ((BaseControl)child).Name;
            if (!string.IsNullOrEmpty(controlName))
                return new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), controlName);

            return null;
        }

        public override object Deserialize(IDesignerSerializationManager manager, object codeObject)
        {
            // Keyed by control name; a later Add for the same name replaces an earlier one, so the
            // last placement wins.
            var parentAssignments = new Dictionary<string, (int Column, int Row)>();
            if (codeObject is CodeStatementCollection statements)
            {
                foreach (CodeStatement statement in statements)
                {
                    if (!(statement is CodeExpressionStatement expressionStatement) ||
                        !(expressionStatement.Expression is CodeMethodInvokeExpression invoke))
                    {
                        continue;
                    }

                    // Any three-argument Add whose last two arguments are int literals is taken,
                    // whatever object it is called on.
                    if (invoke.Method.MethodName != "Add" || invoke.Parameters.Count != 3)
                        continue;
                    if (!(invoke.Parameters[1] is CodePrimitiveExpression colExpr) ||
                        !(colExpr.Value is int column) ||
                        !(invoke.Parameters[2] is CodePrimitiveExpression rowExpr) ||
                        !(rowExpr.Value is int row))
                    {
                        continue;
                    }

                    // Children written in other forms yield no name and stay where base
                    // deserialization put them.
                    string controlName = ResolveControlName(invoke.Parameters[0]);
                    if (!string.IsNullOrEmpty(controlName))
                        parentAssignments[controlName] = (column, row);
                }
            }

            // Base deserialization runs after the scan, so the children exist and can be fetched
            // by name below.
            var instance = base.Deserialize(manager, codeObject);
            // Other results are returned untouched and the collected placements are not applied.
            if (!(instance is Torlerel.Controls.TableLayoutPanel tlp))
                return instance;

            foreach (var assignment in parentAssignments)
            {
                // Names the manager cannot map to a Control are skipped.
                var childInstance = manager.GetInstance(assignment.Key);
                if (!(childInstance is Control childControl))
                    continue;

                // Detaching from the old cell first keeps the child from being listed in two
                // cells.
                if (childControl.Parent is TableLayoutCell oldCell && oldCell.Controls.Contains(childControl))
                    oldCell.Controls.Remove(childControl);

                var targetCell = tlp.GetPanel(assignment.Value.Column, assignment.Value.Row);
                // When GetPanel returns no cell, the child is not added anywhere after being
                // removed from its old cell.
                targetCell?.Controls.Add(childControl);
            }

            return tlp;
        }

        private static string ResolveControlName(CodeExpression expression)
        {
            // Example: this.pictureBox1 as a field reference gives "pictureBox1"; other expression
            // kinds give null, and the Add call is ignored.
            switch (expression)
            {
                case CodeFieldReferenceExpression field:
                    return field.FieldName;
                case CodeVariableReferenceExpression variable:
                    return variable.VariableName;
                case CodePropertyReferenceExpression property:
                    return property.PropertyName;
                default:
                    return null;
            }
        }
    }
}
