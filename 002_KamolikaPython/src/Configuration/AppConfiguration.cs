/*
 * Base class for configuration sections. A subclass names its section, and values are read from
 * the injected IConfiguration in one of two ways: by key inside that section with a fallback
 * default, or by key at the top level. Configuration must be set, through the constructor or the
 * property, before either read is called.
 */
using Kamolika.Python.Configuration;
using Microsoft.Extensions.Configuration;

namespace Kamolika.Python.Configuration
{
    public abstract class AppConfiguration
    {
        public abstract string SectionName { get; set; }
        public IConfiguration Configuration { get; set; }
        public CommandConfiguration Commandline { get; set; }

        public AppConfiguration()
        {
        }

        public AppConfiguration(IConfiguration configuration)
        {
            this.Configuration = configuration;
        }

        /// <summary>
        /// Can override the config settings with the command line
        /// </summary>
        /// <param name="commandline"></param>
        /// <returns></returns>
        public virtual AppConfiguration Fill(CommandConfiguration commandline)
        {
            // Only stores the command line and returns this instance for chaining; any overriding
            // is left to subclasses.
            this.Commandline = commandline;
            return (this);
        }

        public virtual string GetKeyValue(string key, string defaultvalue)
        {
            string value = this.Configuration.GetSection(this.SectionName)?.GetSection(key)?.Value;
            if (string.IsNullOrEmpty(value))
            {
                value = defaultvalue;
            }

            return value;
        }

        public virtual string GetValue(string key)
        {
            string value = this.Configuration.GetSection(key)?.Value;
            return value;
        }
    }
}
