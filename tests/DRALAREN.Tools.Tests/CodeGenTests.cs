/*
 * Checks that CodeGen builds an in-memory assembly from method bodies held in XML and runs each
 * method by name. Each test loads the XML, passes the assembly and method node lists to
 * CreateAssembly, then calls Execute. Compile errors surface as a plain Exception carrying the
 * compiler's text.
 */
using System;
using System.Xml;
using Xunit;

namespace DRALAREN.Tools.Tests
{
    public class CodeGenTests
    {
        /// <summary>
        /// Parses an XML string into a document so the tests can select nodes with XPath.
        /// </summary>
        private static XmlDocument Load(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            return doc;
        }

        [Fact]
        public void CreateAssembly_CompilesMethodsFromXml_AndExecuteRunsThemByName()
        {
            // The assembly element adds a reference and a using directive, which the CountBig body
            // needs for the Count extension. methodParameters gives Sum its signature, and methods
            // without it take no arguments.
            XmlDocument doc = Load(
                "<code>" +
                "<assembly name=\"System.Core.dll\" using=\"System.Linq\"/>" +
                "<method name=\"Sum\" methodParameters=\"(int a, int b)\">return a + b;</method>" +
                "<method name=\"CountBig\">return new[] { 1, 5, 9 }.Count(x => x > 2);</method>" +
                "<method name=\"Fail\">throw new InvalidOperationException(\"script error\");</method>" +
                "</code>");
            CodeGen codeGen = new CodeGen();
            codeGen.CreateAssembly(doc.SelectNodes("//assembly"), doc.SelectNodes("//method"));

            // Arguments go in an object array by position: 2 and 3 reach a and b, and the boxed
            // result 5 comes back.
            Assert.Equal(5, codeGen.Execute("Sum", new object[] { 2, 3 }));
            Assert.Equal(2, codeGen.Execute("CountBig", null));
            // An exception thrown inside a compiled method reaches the caller as its own type and
            // message.
            InvalidOperationException e = Assert.Throws<InvalidOperationException>(() => codeGen.Execute("Fail", null));
            Assert.Equal("script error", e.Message);
        }

        [Fact]
        public void CreateAssembly_BodyThatDoesNotCompile_ThrowsBuildFailedWithCompilerError()
        {
            XmlDocument doc = Load("<code><method name=\"Bad\">return undefinedName;</method></code>");
            // A null assembly list is accepted. CS0103 is the C# compiler error for an unknown
            // name, and the message names undefinedName.
            Exception e = Assert.Throws<Exception>(() => new CodeGen().CreateAssembly(null, doc.SelectNodes("//method")));
            Assert.StartsWith("Build Failed.", e.Message);
            Assert.Contains("CS0103", e.Message);
            Assert.Contains("undefinedName", e.Message);
        }
    }
}
