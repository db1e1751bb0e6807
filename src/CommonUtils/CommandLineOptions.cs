/*
 * Parses an argument array against option names registered beforehand. AddSwitch and AddValue map
 * each alias to an id chosen by the caller, and they must be called before Parse, which records
 * only options already registered. Results are stored per id, so every alias of one option fills
 * the same entry, and GetSwitch and GetValue read them afterwards by that id.
 */
using System;
using System.Collections.Generic;

namespace CommonUtils
{
    public class CommandLineOptions
    {
        /// <summary>
        /// Maps an alias name, with its leading prefix character removed, to the id of a switch;
        /// m_valueMap does the same for options that take a value.
        /// </summary>
        private Dictionary<string, string> m_switchMap;
        /// <summary>
        /// Holds only the ids seen during Parse, each mapped to true, so an id that is absent reads
        /// as false in GetSwitch.
        /// </summary>
        private Dictionary<string, bool> m_switch;
        private Dictionary<string, string> m_valueMap;
        private Dictionary<string, string> m_value;

        public CommandLineOptions()
        {
            m_switch = new Dictionary<string, bool>();
            m_switchMap = new Dictionary<string, string>();

            m_value = new Dictionary<string, string>();
            m_valueMap = new Dictionary<string, string>();
        }

        private bool IsParameterExists(string param)
        {
            // Both maps are searched, so one alias can't be both a switch and a value option.
            return m_switchMap.ContainsKey(GetParameterName(param)) || m_valueMap.ContainsKey(GetParameterName(param));
        }

        private string GetParameterName(string arg)
        {
            // Drops the first character whatever it is, so "/v", "-v" and "xv" all give "v"; an
            // empty string makes Substring throw.
            return arg.Substring(1);
        }

        private void ParseSwitch(string param)
        {
            string id = m_switchMap[param];

            if (!m_switch.ContainsKey(id))
            {
                m_switch.Add(id, true);
            }
        }

        private void ParseValue(string param, string nextParam)
        {
            string id = m_valueMap[param];

            // A repeated value option overwrites the earlier value, so the last occurrence wins;
            // in both branches a next argument starting with "/" or "-" is refused, so "-n -5"
            // throws instead of storing "-5".
            if (!m_value.ContainsKey(id))
            {
                if (nextParam.StartsWith("/") || nextParam.StartsWith("-"))
                {
                    throw new ArgumentException("No value specified for argument " + param);
                }
                m_value.Add(id, nextParam);
            }
            else
            {
                if (nextParam.StartsWith("/") || nextParam.StartsWith("-"))
                {
                    throw new ArgumentException("No value specified for argument " + param);
                }
                m_value[id] = nextParam;
            }
        }

        public void AddSwitch(string id, string parameters)
        {
            // Aliases are separated by '|' and each keeps its prefix, e.g. "/v|-verbose" registers
            // "v" and "verbose"; a clash with any alias already registered, including one earlier
            // in the same string, throws before that alias is added and leaves the earlier ones in
            // place.
            foreach (string p in parameters.Split('|'))
            {
                string parameter = GetParameterName(p);
                if (IsParameterExists(p))
                {
                    throw new ArgumentException("Error: Invalid duplicate option specification: " + parameter);
                }
                m_switchMap.Add(parameter, id);
            }
        }

        public void AddValue(string id, string parameters)
        {
            foreach (string p in parameters.Split('|'))
            {
                string parameter = GetParameterName(p);
                if (IsParameterExists(p))
                {
                    throw new ArgumentException("Error: Invalid duplicate option specification: " + parameter);
                }
                m_valueMap.Add(parameter, id);
            }
        }

        public string GetValue(string id)
        {
            if (m_value.ContainsKey(id))
            {
                return m_value[id];
            }

            return null;
        }

        public bool GetSwitch(string id)
        {
            return m_switch.ContainsKey(id) && m_switch[id];
        }

        public void Parse(string[] cmdLineArgs)
        {
            List<string> cmdLine = new List<string>();
            foreach (string item in cmdLineArgs)
            {
                cmdLine.Add(item);
            }

            // Switches, unknown options and bare words advance the index by one and are otherwise
            // skipped; a value option advances it by two so its value isn't read again as an
            // option. Names are compared case-sensitively, so "/V" doesn't match "v".
            for (int i = 0; i < cmdLine.Count;)
            {
                if (cmdLine[i].StartsWith("/") || cmdLine[i].StartsWith("-"))
                {
                    var param = GetParameterName(cmdLine[i]);

                    if (m_switchMap.ContainsKey(param))
                    {
                        ParseSwitch(param);
                        i++;
                    }
                    else if (m_valueMap.ContainsKey(param))
                    {
                        if (cmdLine.Count <= i+1)
                        {
                            throw new ArgumentException("No value specified for argument " + param);
                        }

                        string nextParam = cmdLine[i + 1];
                        ParseValue(param, nextParam);
                        i += 2;
                    }
                    else
                    {
                        i++;
                    }
                }
                else
                {
                    i++;
                }
            }
        }
    }

    public class MissingArgumentException : Exception
    {
        public MissingArgumentException()
        {
        }

        public MissingArgumentException(string message)
            : base(message)
        {
        }

        public MissingArgumentException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
