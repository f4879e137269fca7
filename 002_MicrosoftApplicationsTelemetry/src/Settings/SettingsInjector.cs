using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Microsoft.Applications.Telemetry.External;

namespace Microsoft.Applications.Telemetry.Settings
{
    /// <summary>
    /// This attribute is used for specifying how particular settings variable should be injected by SettingsInjector.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    // ReSharper disable once InconsistentNaming
    class ConfigurationKey : Attribute
    {
        public ConfigurationKey(params String[] keyNames)
        {
            // At least one key is required, because Key reads Keys[0].
            Preconditions.IsTrue(keyNames.Length > 0, "At least one key must have been supplied.");

            Keys = keyNames;
        }

        /// <summary>
        /// Array of keys. Order matters. In case if first key is not found in dictionary, injector will try to retrieve by the second one if that is specified.
        /// </summary>
        public string[] Keys { get; private set; }

        /// <summary>
        /// Primary configuration key. It is the same as Keys[0]
        /// </summary>
        public string Key
        {
            get
            {
                return Keys[0];
            }
        }

        /// <summary>
        /// Sometimes it is necessary to support "backward compatibility", when another key should be used to retrieve setting.
        /// </summary>
        public string[] AlternateKeys { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    // ReSharper disable once InconsistentNaming
    class OptionalConfigurationKey : ConfigurationKey
    {
        public OptionalConfigurationKey(params String[] keyNames) : base(keyNames)
        {
        }

    }

    [AttributeUsage(AttributeTargets.Field)]
    // ReSharper disable once InconsistentNaming
    class MandatoryConfigurationKey : ConfigurationKey
    {
        public MandatoryConfigurationKey(params String[] keyNames)
            : base(keyNames)
        {
        }

    }

    class SettingsInjector
    {
        private readonly String _namespaceIdentifier;

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsInjector"/> class.
        /// </summary>
        /// <param name="namespaceIdentifier">
        ///   The namespaceIdentifier used to prefix all configuration key with. For example, "SDK.Debug" when a configuration key was specified as "MinimumTransmitInterval". Default value is "".
        /// </param>
        public SettingsInjector(string namespaceIdentifier = "")
        {
            _namespaceIdentifier = namespaceIdentifier;
        }

        /// <summary>
        /// Main function to inject configuration keys with corresponding values from the provider into namespace-related variable.
        /// </summary>
        /// <param name="provider">Provides a function for retrieving a value of configuration key. "If an implementation of {see IConfigurationProvider} does not provide the necessary value, then a value should not to be set in that field."</param>
        /// <param name="builder">Namespace variable, which will be used to inject all values into.</param>
        /// <returns>The same builder, with all values that were found injected into it.</returns>
        public TelemetryManagerSettingsBuilder InjectSettings(Func<string, string> provider, TelemetryManagerSettingsBuilder builder)
        {
            // Mandatory keys go first, so a missing mandatory value throws before anything else is
            // set. Derived attributes count as matches, so the last pass also covers fields marked
            // Mandatory or Optional.
            InjectSettings(provider, typeof(MandatoryConfigurationKey), builder);
            InjectSettings(provider, typeof(OptionalConfigurationKey), builder);
            InjectSettings(provider, typeof(ConfigurationKey), builder);

            return builder;
        }

        /// <summary>
        /// Drops the first char of the name and changes the next letter to it's uppercase representation.
        /// </summary>
        /// <param name="name">the name of namespace member variable.</param>
        /// <returns>the changed name of the variable  </returns>
        internal static String PrepareFieldName(String name)
        {
            // A field such as "_maxRecords" becomes "MaxRecords". The name needs at least two
            // characters, or this throws.
            var changedName = name.Substring(1);

            // It is valid that all keys are upper case except first char. 
            // Keeping the upper case in the rest of the chars allows matching config keys to setting names with the first letter changed.
            // Therefore, modifying only the first letter to upper case.
            return char.ToUpper(changedName[0]) + changedName.Substring(1);
        }

        private void InjectSettings(Func<string, string> provider, Type settingType, TelemetryManagerSettingsBuilder settingsBuilder)
        {
            // Fields are read from TelemetryManagerSettings, but values are written to builder
            // properties named from those fields. The builder must expose a public property for
            // each one.
            var setterSettingInfos = typeof(TelemetryManagerSettings).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic).
                Where(prop => prop.IsDefined(settingType)).ToList();

            foreach (var setting in setterSettingInfos)
            {
                var attribute = Attribute.GetCustomAttribute(setting, settingType) as ConfigurationKey;

                string[] args;
                if (attribute != null && RetrieveInjectionParameters(provider, attribute, out args))
                {
                    var propertyName = PrepareFieldName(setting.Name);

                    var constructorParams = ConvertFields(setting, args);
                    // Sets the builder property through reflection, using the converted values as
                    // arguments.
                    settingsBuilder.GetType().InvokeMember(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.SetProperty, Type.DefaultBinder, settingsBuilder, constructorParams);
                }
            }
        }

        private bool RetrieveInjectionParameters(Func<string, string> provider, ConfigurationKey configKeyAttribute, out string[] args)
        {
            // This is an exact type match, so only MandatoryConfigurationKey itself makes the keys
            // mandatory.
            var isMandatory = (configKeyAttribute.GetType() == typeof(MandatoryConfigurationKey));
            
            bool isRetrieved = true;
            args = new String[configKeyAttribute.Keys.Length];

            for (int i = 0; i < configKeyAttribute.Keys.Length; ++i)
            {
                var key = _namespaceIdentifier + configKeyAttribute.Keys[i];
                var value = provider(key);

                if (isMandatory)
                {
                    // Each mandatory key must be present or this throws. Alternate keys are never
                    // consulted for mandatory settings.
                    args[i] = Preconditions.IsNotNull(value, "Value of mandatory configuration \"{0}\" must be supplied", key);
                }
                else if (value == null)
                {
                    // The first missing key discards all values found so far.
                    isRetrieved = false;
                    break;
                }
                else
                {
                    args[i] = value;
                }
            }

            // Alternate keys yield a single value, and the first one found wins. With Keys
            // {"A","B"} and AlternateKeys {"C"}, if "B" is missing the result is just the value of
            // "C".
            if (!isRetrieved && configKeyAttribute.AlternateKeys != null)
            {
                args = new String[1];
                for (int i = 0; i < configKeyAttribute.AlternateKeys.Length; ++i)
                {
                    var key = _namespaceIdentifier + configKeyAttribute.AlternateKeys[i];
                    var value = provider(key);
                    if (value != null)
                    {
                        args[0] = value;
                        isRetrieved = true;
                        break;
                    }
                }
            }

            return isRetrieved;
        }


        /// <summary>
        /// String, primitive and TimeSpan fields use only the first value. Any other type is built
        /// by passing all the strings to its constructor.
        /// </summary>
        private object[] ConvertFields(FieldInfo fieldInfo, string[] stringArgs)
        {
            object[] arguments = new object[1];
            if (fieldInfo.FieldType == typeof(string))
            {
                arguments[0] = stringArgs[0];
            }
            else if (fieldInfo.FieldType.IsPrimitive)
            {
                // Parse errors from Convert.ChangeType propagate to the caller.
                arguments[0] = Convert.ChangeType(stringArgs[0], fieldInfo.FieldType);
            }
            else if (fieldInfo.FieldType == typeof(TimeSpan))
            {
                // TimeSpan values are read as milliseconds, so "1500" becomes 1.5 seconds.
                arguments[0] = TimeSpan.FromMilliseconds(double.Parse(stringArgs[0]));
            }
            else
            {
                return new[] { Activator.CreateInstance(fieldInfo.FieldType, stringArgs) };
            }
            return arguments;
        }
    }
}
