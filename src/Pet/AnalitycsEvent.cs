using System;
using System.Collections.Generic;
using Firebase.Analytics;

namespace Pet
{
    /// <summary>
    /// An analytics event: its name and the parameters sent with it.
    /// </summary>
    [Serializable]
    public class AnalitycsEvent
    {
        public string name;
        public List<Parameter> parameters = new List<Parameter>();

        public AnalitycsEvent(string name)
        {
            this.name = name;
        }

        public void AddParameter(Parameter parameter)
        {
            parameters.Add(parameter);
        }
    }
}
