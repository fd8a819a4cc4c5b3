/*
 * Evaluates VBScript map expressions through a VBScriptEvaluator assembled as a job assembles it,
 * and checks the results and errors. Setup builds the evaluator over a loader of custom scripts
 * and standard functions, with the custom scripts supplied by the mocked mediator. It also builds
 * a transaction of one Order record with Code "AB" and Qty 3. Each test runs expressions against
 * that transaction, against field replacements, or on their own, and the value of a script is the
 * value of its last line.
 */
using System.Collections.Generic;
using System.Threading;
using MediatR;
using Moq;
using Pelrobex.Data.Model.Function;
using Pelrobex.Data.Repository.Function;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Scripting.Common.Loader;
using Pelrobex.Scripting.Common.Model;
using Pelrobex.Scripting.Eval.VbScript;
using Pelrobex.Utils.Services;
using Xunit;
using IFileSystem = Pelrobex.Utils.FileSystem.Model.IFileSystem;

namespace Scripting.Tests
{
    /// <summary>
    /// Map expressions evaluated as a job does (008's VBScript registration): the translated engine from
    /// ScriptEngineFactory behind a VBScriptEvaluator, with the custom scripts and standard functions loaded
    /// into it, outside design mode.
    /// </summary>
    public class VbScriptEvaluationTests
    {
        private static (VBScriptEvaluator Evaluator, Transaction Transaction) Setup(params FunctionsDto[] customScripts)
        {
            var mediator = new Mock<IMediator>();
            // Every GetAllRequest returns the scripts passed in, which is an empty set when a test
            // passes none.
            mediator.Setup(m => m.Send(It.IsAny<GetAllRequest>(), It.IsAny<CancellationToken>()))
                    .ReturnsAsync((IEnumerable<FunctionsDto>)customScripts);
            var loader = new FunctionCollectionLoader(
                new IFunctionLoader[] { new CustomScriptLoader(mediator.Object), new StandardFunctionLoader() }, designMode: false);
            var evaluator = new VBScriptEvaluator(loader, VBScriptOptions.DefaultOptions,
                ScriptEngineFactory.Create(false, Mock.Of<IFileSystem>(), useTranslatedEngine: true), new AuditProxy(), false);

            var reader = new JobDefinition().CreateTransform(null, "RDR00001", TransformTypes.eRead, (int)eInputReaderType.eCSVReader);
            TransformRecordDefinition record = reader.CreateTransformRecord("Order");
            record.CreateField("Code").Type = IntManFieldTypeEnum.eString;
            record.CreateField("Qty").Type = IntManFieldTypeEnum.eLongInt;
            // The values set here are the ones that %Code and %Qty read in the tests below.
            Transaction transaction = TransactionFactory.CreateTransaction(record, false, new ConfigurationServices(null, null));
            transaction.SetFieldValue("Code", "AB");
            transaction.SetFieldValue("Qty", 3);
            return (evaluator, transaction);
        }

        [Fact]
        public void MapExpressionJoinsFieldValuesWithBuiltInsAndIf()
        {
            var (evaluator, transaction) = Setup();

            Assert.Equal("A3", evaluator.EvaluateInlineStatement(transaction, "\"A\" & CStr(1+2)", "Fixed"));
            // Qty is 3, so the If takes its first branch and size is "big"; the last line joins
            // Code "AB", "-" and size into "AB-big".
            string script = "If %Qty > 2 Then\n  size = \"big\"\nElse\n  size = \"small\"\nEnd If\n%Code & \"-\" & size";
            Assert.Equal("AB-big", evaluator.EvaluateInlineStatement(transaction, script, "Label"));
        }

        [Fact]
        public void CustomScriptIsCalledFromAnExpression()
        {
            var (evaluator, transaction) = Setup(new FunctionsDto
            {
                Id = 1, Name = "Twice", Body = "Function Twice(n)\n  Twice = n * 2\nEnd Function"
            });

            // %Qty is 3, so Twice returns 6 and the result is "6!".
            Assert.Equal("6!", evaluator.EvaluateInlineStatement(transaction, "Twice(%Qty) & \"!\"", "Doubled"));
        }

        [Fact]
        public void RedefinedHelperIsUsedByTheFunctionThatCallsIt()
        {
            var (evaluator, _) = Setup();
            evaluator.AddCode("Function AddOne(n)\n  AddOne = n + 1\nEnd Function");
            evaluator.AddCode("Function Scaled(n)\n  Scaled = AddOne(n) * 10\nEnd Function");
            // With the first AddOne, Scaled(1) is (1 + 1) * 10 = 20.
            Assert.Equal(20, System.Convert.ToInt32(evaluator.EvaluateInlineStatement("Scaled(1)")));

            evaluator.AddCode("Function AddOne(n)\n  AddOne = n + 2\nEnd Function");

            // Only AddOne was replaced, yet Scaled now gives (1 + 2) * 10 = 30, so its call
            // resolves to the latest definition of the helper.
            Assert.Equal(30, System.Convert.ToInt32(evaluator.EvaluateInlineStatement("Scaled(1)")));
        }

        [Fact]
        public void ReplacedFieldValueWithPercentSignIsInsertedAsText()
        {
            var (evaluator, _) = Setup();
            var replacements = new List<TransformTaskFieldReplacement> { new TransformTaskFieldReplacement { FieldId = "Rate", Value = "50%" } };

            // The replacement value 50% is inserted as text, so its percent sign is not taken as
            // the start of a field reference.
            Assert.Equal("50% off", evaluator.EvaluateInlineStatement(replacements, "%Rate & \" off\""));
        }

        [Fact]
        public void RuntimeErrorIsReportedAtTheLineTheUserWrote()
        {
            var (evaluator, transaction) = Setup();

            var error = Assert.Throws<VBScriptEvalException>(
                () => evaluator.EvaluateInlineStatement(transaction, "x = 1\ny = CLng(\"abc\")\n%Qty", "Broken"));

            // CLng("abc") fails on the second line of the script, and the exception reports that
            // line as the user wrote it.
            Assert.Equal(2, error.Line);
        }
    }
}
