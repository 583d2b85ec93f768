using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Network;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The network part. At the start it fetches the user's state from the game server into
	/// GameStateManager. `send Message[:N] args…` builds that Network message (its N-th constructor, else
	/// the first the words fit) with typed arguments, sends it, runs frames until its callback and prints
	/// what the message parsed. A class-typed argument is built from the next words by its constructor.
	/// </summary>
	public class NetworkPart : IHostPart
	{
		const double REPLY_TIMEOUT_SECONDS = 10;

		public void Register()
		{
			Shell.StartSteps.Add(FetchUser);
			Shell.Commands["send"] = Send;
		}

		static void FetchUser()
		{
			Message user = null, team = null;
			GameStateManager.FetchUserState((u, t) => { user = u; team = t; });
			Shell.Until(() => team != null, 2 * REPLY_TIMEOUT_SECONDS);
			if (team == null || !user.IsSuccess || !team.IsSuccess) {
				Debug.LogWarning("the user's state was not fetched from the game server (" + (team == null ? "no reply" : user.StatusCode + ", " + team.StatusCode) + ")");
			}
		}

		/// <summary>
		/// Builds the message with a callback, sends it and runs frames until the callback; returns why
		/// not when nothing was sent or no reply came, else null.
		/// </summary>
		public static string Exchange(Func<Message.Callback, Message> build, out Message message)
		{
			bool called = false;
			message = build(m => { called = true; return m.IsSuccess; });
			if (!message.Send()) return "not sent (the message declined to send)";
			return Shell.Until(() => called, REPLY_TIMEOUT_SECONDS) ? null : "no callback within " + REPLY_TIMEOUT_SECONDS + " s";
		}

		static string Send(string[] args)
		{
			string[] name = args.Length > 0 ? args[0].Split(':') : new[] { "" };
			Type type = typeof(Message).Assembly.GetType("Network." + name[0]);
			if (type == null || !type.IsSubclassOf(typeof(Message))) {
				return "usage: send Message[:N] args…; messages: " + string.Join(", ",
					typeof(Message).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(Message))).Select(t => t.Name).OrderBy(n => n));
			}
			ConstructorInfo[] ctors = type.GetConstructors();
			if (name.Length > 1) ctors = new[] { ctors[int.Parse(name[1]) - 1] };
			Message message;
			string error = Exchange(cb => Build(ctors, args.Skip(1).ToArray(), cb), out message);
			return (error != null ? error + "\n" : "") + Describe(message);
		}

		static Message Build(ConstructorInfo[] ctors, string[] words, Message.Callback cb)
		{
			foreach (ConstructorInfo ctor in ctors) {
				var queue = new Queue<string>(words);
				object[] values;
				try {
					values = Fill(ctor.GetParameters(), queue, cb);
				}
				catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException) {
					values = null;
				}
				if (values != null && queue.Count == 0) return (Message)ctor.Invoke(values);
			}
			throw new ArgumentException("no constructor of " + ctors[0].DeclaringType.Name + " takes " + string.Join(" ", words));
		}

		static object[] Fill(ParameterInfo[] parameters, Queue<string> words, Message.Callback cb)
		{
			var values = new object[parameters.Length];
			for (int i = 0; i < parameters.Length; i++) {
				Type t = parameters[i].ParameterType;
				if (t == typeof(Message.Callback)) values[i] = cb;
				else if (typeof(Delegate).IsAssignableFrom(t)) values[i] = null;
				else if (words.Count > 0) values[i] = Parse(t, words, cb);
				else if (parameters[i].HasDefaultValue) values[i] = parameters[i].DefaultValue;
				else return null;
			}
			return values;
		}

		static object Parse(Type t, Queue<string> words, Message.Callback cb)
		{
			if (t.IsEnum) return Enum.Parse(t, words.Dequeue(), true);
			if (t == typeof(string) || t.IsPrimitive) return Convert.ChangeType(words.Dequeue(), t, CultureInfo.InvariantCulture);
			ConstructorInfo ctor = t.GetConstructors()[0];
			object[] values = Fill(ctor.GetParameters(), words, cb);
			if (values == null) throw new ArgumentException("too few words for " + t.Name);
			return ctor.Invoke(values);
		}

		/// <summary>Each public property, field and parameterless bool method (below Message) of the message, one a line.</summary>
		static string Describe(Message message)
		{
			var sb = new StringBuilder();
			foreach (PropertyInfo p in message.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public)) {
				sb.AppendLine(p.Name + ": " + Format(p.GetValue(message)));
			}
			foreach (FieldInfo f in message.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
				sb.AppendLine(f.Name + ": " + Format(f.GetValue(message)));
			}
			foreach (MethodInfo m in message.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)) {
				if (m.ReturnType == typeof(bool) && m.GetParameters().Length == 0 && !m.IsSpecialName && m.DeclaringType.IsSubclassOf(typeof(Message))) {
					sb.AppendLine(m.Name + "(): " + m.Invoke(message, null));
				}
			}
			return sb.ToString().TrimEnd();
		}

		static string Format(object value)
		{
			if (value == null) return "null";
			if (value is string || value is Enum || value.GetType().IsPrimitive) return value.ToString();
			if (value is IDictionary dict) return string.Join(" ", dict.Keys.Cast<object>().Select(k => k + "=" + Format(dict[k])));
			if (value is IEnumerable list) return "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]";
			return JsonHelper.Serialize(JsonHelper.ToJson(value));
		}
	}
}
