/*
 * Settings that locate the Python DLL and the virtual environment, with fixed absolute Windows
 * paths as defaults. IsPythonRuntimeInitialized is static, so one flag covers every instance, and
 * PythonScript sets it after the engine starts.
 */
using Python.Runtime;
using System.Dynamic;
using System.IO;

namespace Kamolika.Python
{
    public class PythonConfiguration : DynamicObject
    {
        private const string envfullpath = @"D:\Release\HOSTING\PythonEnv\venv";

        private const string pythondll = @"C:\PC\Python38\python38.dll";

        public string LocationOfPythonDLLInTheDisk { get; set; } = pythondll;
        public string EnvironmentPath { get; set; } = envfullpath;

        public static bool IsPythonRuntimeInitialized { get; set; } = false;

        public string RootPythonFile { get; set; }

        protected System.Collections.Generic.Dictionary<string, PyObject> PythonModuleStore = new System.Collections.Generic.Dictionary<string, PyObject>();

        public PythonConfiguration(string startFullEnvPath = envfullpath)
        {
            EnvironmentPath = startFullEnvPath;
        }

        public PythonConfiguration()
        {
        }

        public void EnsureConfig()
        {
            // Only a relative environment path is resolved, against RootPythonFile's folder. For
            // example, "venv" with RootPythonFile scripts\app.py becomes that folder's full path
            // plus \venv, and RootPythonFile is made absolute.
            if (!Path.IsPathRooted(EnvironmentPath))
            {
                SetUpWithFirstPythonFile(RootPythonFile, EnvironmentPath);
            }
        }

        public void SetUpWithFirstPythonFile(string rootPythonFile, string startRelativeEnvPath = "venv")
        {
            if (!Path.IsPathRooted(EnvironmentPath))
            {
                var info = new FileInfo(rootPythonFile);
                this.RootPythonFile = info.FullName;
                this.EnvironmentPath = Path.Combine(info.Directory.FullName, startRelativeEnvPath);
            }
        }
    }
}
