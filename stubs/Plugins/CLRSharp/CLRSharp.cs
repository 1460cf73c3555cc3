// Stand-in for CLRSharp (L#, the script interpreter the game sets up for hot-fix code): the
// environment takes its logger and modules, and a thread context binds to it. The game makes no
// script calls through them, so no interpreter is written and the modules are not read.
using System.IO;

namespace CLRSharp
{
    public interface ICLRSharp_Logger
    {
        void Log(string str);
        void Log_Warning(string str);
        void Log_Error(string str);
    }

    public class CLRSharp_Environment
    {
        public CLRSharp_Environment(ICLRSharp_Logger logger)
        {
        }

        // debugInfoLoader is a Mono.Cecil symbol reader provider (e.g. PdbReaderProvider).
        public void LoadModule(Stream dllStream, Stream pdbStream, object debugInfoLoader)
        {
        }
    }

    public class ThreadContext
    {
        public ThreadContext(CLRSharp_Environment env)
        {
        }
    }
}
