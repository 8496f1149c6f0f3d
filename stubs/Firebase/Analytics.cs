// Stand-in for Firebase Analytics (Google's Firebase SDK for Unity): an event is printed to standard
// output instead of being sent.
using System;
using System.Globalization;
using System.Text;

namespace Firebase.Analytics
{
	public class Parameter
	{
		public string Name { get; private set; }
		public object Value { get; private set; }

		public Parameter(string parameterName, string parameterValue) { Name = parameterName; Value = parameterValue; }
		public Parameter(string parameterName, long parameterValue) { Name = parameterName; Value = parameterValue; }

		public override string ToString()
		{
			return Name + "=" + Convert.ToString(Value, CultureInfo.InvariantCulture);
		}
	}

	public static class FirebaseAnalytics
	{
		/// <summary>Prints "Analytics: name k=v k2=v2".</summary>
		public static void LogEvent(string name, params Parameter[] parameters)
		{
			StringBuilder sb = new StringBuilder("Analytics: ").Append(name);
			if (parameters != null)
				foreach (Parameter p in parameters)
					if (p != null) sb.Append(' ').Append(p);
			Console.WriteLine(sb.ToString());
		}
	}
}
