/*
 * Hosts an embedded Python runtime through Python.NET and calls functions in Python files. Each
 * constructor resolves the configuration, then initializes the engine once per process, guarded by
 * a static lock and the static flag on PythonConfiguration. A call imports a file as a module,
 * caches it by full file name in a per-instance dictionary and invokes a function by name under
 * the GIL. The async versions run the same work on the thread pool.
 */
using Python.Runtime;
using System;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Kamolika.Python
{
    public class PythonScript : DynamicObject
    {
        protected PythonConfiguration _config;

        private static object initLock = new object();

        /// <summary>
        /// In memory dict for caching previously loaded module
        /// </summary>
        protected System.Collections.Generic.Dictionary<string, PyObject> PythonModuleStore = new System.Collections.Generic.Dictionary<string, PyObject>();

        public PythonScript(PythonConfiguration config)
        {
            _config = config;
            _config.EnsureConfig();

            this.InitializePython(_config.EnvironmentPath);
        }

        public PythonScript()
        {
            _config = new PythonConfiguration();
            _config.EnsureConfig();

            this.InitializePython(_config.EnvironmentPath);
        }

        public void InitializePython(string absoluteVirtualEnvironmentPath)
        {
            // The lock lets only one instance initialize, even when several are created at
            // the same time.
            lock (initLock)
            {
                // The shared flag makes later instances skip everything below, so their own
                // environment and DLL settings are not applied.
                if (!PythonConfiguration.IsPythonRuntimeInitialized)
                {
                    // A missing DLL path fails before any environment variable is changed.
                    if (string.IsNullOrEmpty(_config.LocationOfPythonDLLInTheDisk))
                    {
                        throw new Exception("Your python runtime is missing. Please include 'LocationOfPythonDLLInTheDisk' in your config");
                    }

                    //Concatenate the virtual environment path with the python dll and packages
                    try
                    {
                        var absPath = new DirectoryInfo(absoluteVirtualEnvironmentPath);
                        var virtualenv_path = absPath.FullName;
                        string sPath = System.Environment.GetEnvironmentVariable("PATH");

                        //classic windoows
                        string sNew = Path.Join(virtualenv_path, @"Scripts");

                        // The environment's Scripts folder goes first on PATH, joined with a
                        // semicolon in Windows form.
                        System.Environment.SetEnvironmentVariable("PATH", sNew + ";" + sPath);
                        //Add the 3 lines for virtualenv path in Python Engine Path
                        Environment.SetEnvironmentVariable("VIRTUAL_ENV", virtualenv_path);
                        // These variables must be set before the engine starts; for a venv at X,
                        // PYTHONPATH becomes X\Lib\site-packages;X\Lib.
                        Environment.SetEnvironmentVariable("PYTHONHOME", virtualenv_path, EnvironmentVariableTarget.Process);
                        // PythonPath means path to all required packages including default 'lib' packages. 'Lib' is required but 'Lib/site-packages' is optional
                        Environment.SetEnvironmentVariable("PYTHONPATH", virtualenv_path + @"\Lib\site-packages;" + virtualenv_path + @"\Lib", EnvironmentVariableTarget.Process);

                        //where the python is located in the disk
                        Runtime.PythonDLL = _config.LocationOfPythonDLLInTheDisk;

                        // The venv, its site-packages and Lib are appended only when the engine
                        // already reports a non-empty search path.
                        var site_packages = virtualenv_path + @";" + virtualenv_path + @"\Lib\site-packages;" + virtualenv_path + @"\Lib";
                        if (!string.IsNullOrEmpty(PythonEngine.PythonPath)) PythonEngine.PythonPath = PythonEngine.PythonPath + ";" + site_packages;
                        Console.WriteLine("Python found: {0}", PythonEngine.PythonPath);
                    }
                    catch (Exception e)
                    {
                        // Failures while preparing paths are wrapped with a message pointing at
                        // the path settings.
                        throw new Exception("Check your python path.", e);
                    }

                    //initialize the python engine
                    try
                    {
                        PythonEngine.Initialize();

                        // The flag is set only after Initialize succeeds, so after a failed start
                        // the next instance tries again.
                        PythonConfiguration.IsPythonRuntimeInitialized = true;

                        // Releases the GIL from this thread, so every later call must take it
                        // again with Py.GIL().
                        PythonEngine.BeginAllowThreads();
                        Console.WriteLine("Python Initialized: {0}", PythonEngine.PythonPath);
                    }
                    catch (Exception e)
                    {
                        throw new Exception("Python failure", e);
                    }
                }
            }
        }

        public async Task<object> RunPythonCodeAndReturnAsync(string pycode, object parameter, string parameterName, string returnedVariableName)
        {
            object returnedVariable = new object();

            await Task.Run(() =>
            {
                using (Py.GIL())
                {
                    using (var scope = Py.CreateScope())
                    {
                        // Every scope imports the requests package, so it must be installed in the
                        // environment for this method to run.
                        scope.Import("requests");
                        scope.Set(parameterName, parameter.ToPython());
                        scope.Exec(pycode);
                        // The named variable is read back after execution and replaces the
                        // placeholder object.
                        returnedVariable = scope.Get<object>(returnedVariableName);
                    }
                }
            });

            return returnedVariable;
        }

        public async Task<PyObject> CallPythonAsync(string functionName, params object[] args)
        {
            return await CallPythonModuleAsync(_config.RootPythonFile, functionName, args);
        }

        public PyObject CallPython(string functionName, params object[] args)
        {
            return CallPythonModule(_config.RootPythonFile, functionName, args);
        }

        protected PyObject CreateModuleFromFile(string fullFileName)
        {
            PyObject ps = null;
            // Callers must already hold the GIL, and a file loaded once is returned from the cache
            // without being imported again.
            if (PythonModuleStore.ContainsKey(fullFileName))
            {
                ps = PythonModuleStore[fullFileName];
            }
            else
            {
                dynamic os = Py.Import("os");
                dynamic sys = Py.Import("sys");
                // The file's folder is appended to sys.path so the bare module name can be found;
                // for example, a path ending in scripts\gen.py adds its scripts folder and imports
                // gen.
                sys.path.append(os.path.dirname(os.path.expanduser(fullFileName)));

                // filename only
                ps = Py.Import(Path.GetFileNameWithoutExtension(fullFileName));
                PythonModuleStore[fullFileName] = ps;
            }

            return ps;
        }

        public PyObject CallPythonModule(string fullFileName, string functionName, params object[] args)
        {
            using (Py.GIL())
            {
                PyObject ps = CreateModuleFromFile(fullFileName);
                // Null or empty arguments become an empty array; otherwise each one is converted
                // with ToPython.
                PyObject[] arguments = args != null && args.Length > 0 ? args.Select(x => x.ToPython()).ToArray() : new PyObject[] { };
                return ps.InvokeMethod(functionName, arguments);
            }
        }

        public async Task<PyObject> CallPythonModuleAsync(string fullFileName, string functionName, params object[] args)
        {
            dynamic result = null;
            await Task.Run(() =>
            {
                // The synchronous call takes the GIL itself on the pool thread.
                result = CallPythonModule(fullFileName, functionName, args);
            });

            return result;
        }
    }
}
