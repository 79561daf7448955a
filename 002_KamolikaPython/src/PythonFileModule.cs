/*
 * Wraps one Python file so that calls on a dynamic reference run the function of the same name in
 * that file. The constructor resolves the configuration, then records the file's full path and
 * folder. Clone and ChangeModule build a new wrapper for another file with the same environment
 * and DLL settings, and each wrapper keeps its own module cache. SetVariable, GetVariable and
 * dynamic calls each take the GIL first.
 */
using Python.Runtime;
using System;
using System.Dynamic;
using System.IO;

namespace Kamolika.Python
{
    public class PythonFileModule : PythonScript
    {
        private string applicationStartPath;

        private string pythonFileName;

        public PythonFileModule(PythonConfiguration config) : base(config)
        {
            config.EnsureConfig();

            // With no RootPythonFile, both fields stay null.
            if (!string.IsNullOrEmpty(config.RootPythonFile))
            {
                FileInfo info = new FileInfo(config.RootPythonFile);
                this.pythonFileName = info.FullName;
                this.applicationStartPath = info.Directory.FullName;
            }
        }

        public PythonFileModule Clone(string newPythonFile)
        {
            // A relative name is taken from this module's folder, for example helper.py next to
            // the current file.
            string relativeFileName = Path.IsPathRooted(newPythonFile) ? newPythonFile : Path.Combine(applicationStartPath, newPythonFile);
            return new PythonFileModule(new PythonConfiguration()
            {
                RootPythonFile = relativeFileName,
                EnvironmentPath = _config.EnvironmentPath,
                LocationOfPythonDLLInTheDisk = _config.LocationOfPythonDLLInTheDisk
            });
        }

        public PythonFileModule ChangeModule(string newPythonFile)
        {
            string relativeFileName = Path.IsPathRooted(newPythonFile) ? newPythonFile : Path.Combine(applicationStartPath, newPythonFile);
            return new PythonFileModule(new PythonConfiguration()
            {
                RootPythonFile = relativeFileName,
                EnvironmentPath = _config.EnvironmentPath,
                LocationOfPythonDLLInTheDisk = _config.LocationOfPythonDLLInTheDisk
            });
        }

        public dynamic ToDynamic(Action<string> callback = null)
        {
            // Returns the same object typed as dynamic, so member calls are bound through
            // TryInvokeMember.
            return this;
        }

        public void SetVariable(string variableName, object value)
        {
            using (Py.GIL())
            {
                PyObject script = this.CreateModuleFromFile(pythonFileName);
                // Sets a module-level attribute on the cached module, so later function calls in
                // that file see the value.
                script.SetAttr(variableName, value.ToPython());
            }
        }

        public object GetVariable(string variableName)
        {
            using (Py.GIL())
            {
                PyObject script = this.CreateModuleFromFile(pythonFileName);
                var result = script.GetAttr(variableName);
                return result.AsManagedObject(typeof(object));
            }
        }

        /// <summary>
        /// A Python error reaches the caller as it is; any other failure returns false, which the
        /// binder reports as a missing member.
        /// </summary>
        public override bool TryInvokeMember(
           InvokeMemberBinder binder, object[] args, out object result)
        {
            try
            {
                // The member name becomes the Python function name, so module.generate("x", 5)
                // calls generate with those two arguments.
                result = CallPythonModule(pythonFileName, binder.Name, args);
                return true;
            }
            catch (Exception e) when (!(e is PythonException))
            {
                result = null;
                return false;
            }
        }
    }
}
