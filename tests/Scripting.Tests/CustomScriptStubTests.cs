/*
 * Builds two compiled VBScript stubs in a temporary work folder and runs one of them through the
 * translated script engine. The common stub is built from the custom script Twice, the job stub
 * from one field expression that calls it. The common stub is loaded before the job stub, and the
 * expression's method is then invoked by its name: Twice(21) gives 42, joined with "!" to "42!".
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using MediatR;
using Moq;
using Pelrobex.Data.Model.Function;
using Pelrobex.Data.Repository.Function;
using Pelrobex.Scripting.Common.Model;
using Pelrobex.Scripting.Eval.VbScript;
using Pelrobex.Utils.FileSystem.Windows;
using Xunit;

namespace Scripting.Tests
{
    /// <summary>
    /// The compiled stubs a job runs with when TRANSLATEDVBSCRIPT is on: a job stub whose expression calls a
    /// custom script reaches it in the common-scripts stub loaded beside it.
    /// </summary>
    public class CustomScriptStubTests
    {
        [Fact]
        public void JobStubExpressionCallsTheCommonCustomScript()
        {
            var fileSystem = new FileSystem();
            string workPath = Directory.CreateTempSubdirectory().FullName;
            var twice = new CustomScript { Id = 1, Name = "Twice", Code = "Function Twice(n)\n  Twice = n * 2\nEnd Function" };
            var mediator = new Mock<IMediator>();
            // Any GetAllRequest returns the one function whose name and body match the custom
            // script given to the common-stub builder, so both builders see the same Twice.
            mediator.Setup(m => m.Send(It.IsAny<GetAllRequest>(), It.IsAny<CancellationToken>()))
                    .ReturnsAsync((IEnumerable<FunctionsDto>)new[] { new FunctionsDto { Id = 1, Name = twice.Name, Body = twice.Code } });
            var expression = new ExpressionModel
            {
                TransformId = "Map", RecordId = "Order", FieldId = "Total", ExpressionType = ExpressionType.FieldEval, VBScriptSource = "Twice(21) & \"!\""
            };

            string commonStub = new CustomScriptStubBuilder().BuildCommonScripts(new IFunction[] { twice }, workPath, fileSystem);
            string jobStub = new VBScriptExpressionStubBuilder(mediator.Object).BuildJobAssembly("JOB1", new List<ExpressionModel> { expression }, workPath, fileSystem);
            using IScriptEngine engine = ScriptEngineFactory.Create(false, fileSystem, useTranslatedEngine: true);
            engine.LoadCommonScriptsStub(commonStub);
            engine.LoadStubAssembly(jobStub);

            Assert.Equal("42!", engine.InvokeFunction(expression.MethodName, new object[0]));
            Directory.Delete(workPath, true);
        }
    }
}
