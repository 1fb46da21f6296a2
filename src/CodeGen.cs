/*
 * Compiles C# snippets held in XML into an in-memory library, then runs them by name through
 * reflection. CreateAssembly reads references and using lines from one node list and method bodies
 * from another. It wraps every non-empty body as a public static method returning object inside
 * CodeGen.CodeGenLib, compiles the result and keeps the assembly in m_assembly. Execute looks up
 * that class in the stored assembly, so CreateAssembly must succeed first, and each later
 * successful call replaces the assembly Execute uses.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.CodeDom.Compiler;
using System.Reflection;
using Microsoft.CSharp;

namespace DRALAREN.Tools
{
    public class CodeGen
    {
        private Assembly m_assembly = null;

        /// <summary>
        /// Appended directly after the method name for method nodes with no methodParameters
        /// attribute, so it must include the parentheses; the default "()" gives a method with no
        /// parameters.
        /// </summary>
        public string DefaultMethodParameters { get; set; }

        public CodeGen() 
        {
            DefaultMethodParameters = "()";
        }

        public void CreateAssembly(XmlNodeList assemblyNodes, XmlNodeList methodNodes)
        {
            CodeDomProvider provider = new CSharpCodeProvider();
            
            CompilerParameters parameters = new CompilerParameters();
            parameters.ReferencedAssemblies.Add("System.dll");
            parameters.ReferencedAssemblies.Add("System.Xml.dll");
            parameters.ReferencedAssemblies.Add("System.Data.dll");
            parameters.ReferencedAssemblies.Add("System.Windows.Forms.dll");

            string usingTokens = "";
            if (assemblyNodes != null)
            {
                foreach (XmlNode assemblyNode in assemblyNodes)
                {
                    // Get assembly name
                    string assemblyName = XmlWrapper.GetAttributeString(assemblyNode, "name");
                    if (assemblyName.Length > 0)
                    {
                        // Added next to the four framework references above, so the generated code
                        // can use types from the named assembly.
                        parameters.ReferencedAssemblies.Add(assemblyName);
                    }

                    // Get using
                    string usingToken = XmlWrapper.GetAttributeString(assemblyNode, "using");
                    if (usingToken.Length > 0)
                    {
                        // Collected here and emitted after the fixed using lines, so each node's
                        // namespace is visible to every generated method.
                        usingTokens += "using " + usingToken + ";\r\n";
                    }
                }
            }

            // A library target needs no entry point, and GenerateInMemory makes the loaded
            // assembly available through CompiledAssembly.
            parameters.CompilerOptions = "/t:library";
            parameters.GenerateInMemory = true;

            StringBuilder sb = new StringBuilder("");
            sb.Append("using System;\r\n");
            sb.Append("using System.IO;\r\n");
            sb.Append("using System.Xml;\r\n");
            sb.Append("using System.Data;\r\n");
            sb.Append("using System.Windows.Forms;\r\n");
            sb.Append(usingTokens);

            sb.Append("namespace CodeGen {\r\n");
            sb.Append("    class CodeGenLib {\r\n");
            if (methodNodes != null)
            {
                foreach (XmlNode methodNode in methodNodes)
                {
                    // Get method code
                    string methodCode = methodNode.InnerText;
                    if (methodCode.Length > 0)
                    {
                        // Get method parameters
                        string methodParams;
                        // For example, name="Sum" with methodParameters="(int a, int b)" produces
                        // "public static object Sum(int a, int b) {" followed by the node text, so
                        // each body must return a value on every path.
                        if (!XmlWrapper.GetAttribute(methodNode, "methodParameters", out methodParams))
                        {
                            methodParams = DefaultMethodParameters;
                        }

                        // Get method name
                        string methodName = XmlWrapper.GetAttributeString(methodNode, "name");

                        // Add function
                        sb.Append("        public static object " + methodName + methodParams + " {\r\n");
                        sb.Append(methodCode);
                        sb.Append("\r\n        }\r\n\r\n");
                    }
                }
            }
            sb.Append("    }\r\n");
            sb.Append("}\r\n");

            CompilerResults results = provider.CompileAssemblyFromSource(parameters, sb.ToString());
            // Any entry in Errors stops the build here, including entries flagged as warnings.
            if (results.Errors.Count > 0)
            {
                string message = "Build Failed.\r\nErrors:\r\n";
                for (int i = 0; i < results.Errors.Count; i++)
                {
                    message += results.Errors[i].ToString() + "\r\n";
                }
                message += "\r\nBuild Output:\r\n";
                for (int i = 0; i < results.Output.Count; i++)
                {
                    message += results.Output[i].ToString() + "\r\n";
                }

                // The generated source is passed to the debug viewer before the throw, and
                // m_assembly keeps whatever it held before this call.
                FileDebugger.ShowDoc("CodeGen.cs", sb.ToString(), true);
                throw (new Exception(message));
            }

            m_assembly = results.CompiledAssembly;
        }

        public object Execute(string methodName, object[] parameters)
        {
            Type type = m_assembly.GetType("CodeGen.CodeGenLib");
            // GetMethod with only a name finds public methods, which every generated method is.
            // Invoke gets a null target because the methods are static, and parameters must match
            // the declared signature in count and type.
            MethodInfo method = type.GetMethod(methodName);
            try
            {
                return method.Invoke(null, parameters);
            }
            catch (Exception e)
            {
                // Reflection wraps an exception thrown inside the invoked method in a
                // TargetInvocationException; rethrowing InnerException hands callers the snippet's
                // own exception instead.
                if (e.InnerException != null)
                {
                    throw e.InnerException;
                }
                else
                {
                    throw;
                }
            }
        }
   }
}
