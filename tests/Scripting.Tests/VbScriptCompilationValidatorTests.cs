using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Scripting.Eval.VbScript;
using Xunit;

namespace Scripting.Tests
{
    public class VbScriptCompilationValidatorTests
    {
        [Fact]
        public void SyntaxErrorInAMapExpressionIsReportedWithItsLine()
        {
            var jobDef = new JobDefinition();
            // Qty is typed long on the reader record so that %Qty in the map expression resolves
            // to a known field.
            TransformDefinition reader = jobDef.CreateTransform(null, "RDR00001", TransformTypes.eRead, (int)eInputReaderType.eCSVReader);
            reader.CreateTransformRecord("Order").CreateField("Qty").Type = IntManFieldTypeEnum.eLongInt;
            TransformDefinition map = jobDef.CreateTransform(reader, "MAP00001", TransformTypes.eMap, 0);
            TransformRecordField total = map.TopRecordDefinition.CreateField("Total");
            // The syntax error is on the second line of the expression, so the reported line
            // counts from the expression's own first line.
            total.SetAttribute(GlobalResources.XML_ATTR_FLD_EVAL_VALUE, "x = 1\n%Qty + * 2");
            total.SetAttribute(GlobalResources.XML_ATTR_FLD_IS_EVAL, "true");

            // Exactly one error is expected, for the one bad field.
            var error = Assert.Single(new VBScriptCompilationValidator().Validate(jobDef));

            Assert.StartsWith("Transform 'Map', Record 'Order', Field 'Total' (FieldEval) at line 2,", error.Message);
        }
    }
}
