/*
 * Compiles a C# expression over PageNumber at run time into a subclass of ExprContext and returns
 * an instance whose Evaluate computes it. On a compile failure, the message is taken from the
 * compiler's last output line and rethrown.
 */
namespace HandyOutliner.Expression
{
  using System.CodeDom.Compiler;
  using System.Reflection;

  public abstract class ExprContext
  {
    public abstract int Evaluate(int PageNumber);
  }

  internal class ExprCompiler
  {
    private CodeDomProvider csharpCodeProvider;

    public ExprCompiler()
    {
      this.csharpCodeProvider = CodeDomProvider.GetCompilerInfo("CSharp").CreateProvider();
    }

    public ExprContext Compile(string expr)
    {
      // The expression becomes the return value, so "PageNumber * 2" makes Evaluate(3) return 6.
      string code = "public class ExprContextImpl: HandyOutliner.Expression.ExprContext { public override int Evaluate(int PageNumber) { return " + expr + "; } }";

      CompilerParameters compilerparams = new CompilerParameters();
      compilerparams.GenerateInMemory = true;
      // Referencing the running assembly lets the generated class derive from ExprContext.
      compilerparams.ReferencedAssemblies.Add(Assembly.GetExecutingAssembly().Location);
      CompilerResults results = this.csharpCodeProvider.CompileAssemblyFromSource(compilerparams, new string[] { code });

      Assembly assembly = null;
      try
      {
        assembly = results.CompiledAssembly;
        // Mono gives null instead of throwing when the source does not compile.
        if (assembly == null)
          throw new System.InvalidOperationException();
      }
      catch (System.Exception exception)
      {
        string lastLine = results.Output[results.Output.Count - 1];
        // count is relative to index 3, so count + 5 skips those 3 characters, the colon and the
        // character after it.
        int count = lastLine.Substring(3).IndexOf(':');
        throw new System.Exception(lastLine.Substring(count + 5), exception);
      }

      return (ExprContext)System.Activator.CreateInstance(assembly.GetType("ExprContextImpl"));
    }
  }
}
