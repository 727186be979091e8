// Stand-in for UnityEngine.JsonUtility on System.Text.Json, by Unity's serialisation rules (Serializer.cs): engine
// structs as {"x":..}, enums as numbers, unknown members ignored, missing ones keep their defaults, no Object references.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
	public static class JsonUtility
	{
		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null) return "";
			JsonNode node = Write(obj, obj.GetType(), 0) ?? new JsonObject();
			return node.ToJsonString(new JsonSerializerOptions { WriteIndented = prettyPrint, IndentSize = 4 });
		}

		public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrWhiteSpace(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + "'.");
			JsonNode node = JsonNode.Parse(json);
			object target = Serializer.NewInstance(type);
			return Read(node, type, target, 0);
		}

		static bool IsNumber(Type t)
		{
			return t == typeof(int) || t == typeof(float) || t == typeof(double) || t == typeof(long) || t == typeof(short) || t == typeof(byte)
				|| t == typeof(uint) || t == typeof(ulong) || t == typeof(ushort) || t == typeof(sbyte) || t == typeof(decimal);
		}

		static JsonNode Write(object v, Type declared, int depth)
		{
			Type t = v != null ? v.GetType() : declared;
			if (typeof(Object).IsAssignableFrom(t) && depth > 0) return null;
			if (v == null)
			{
				if (t == typeof(string)) return JsonValue.Create("");
				if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))) return new JsonArray();
				if (depth > 10 || t.IsAbstract || t.IsInterface) return null;
				v = Serializer.NewInstance(t);
			}
			if (t == typeof(string)) return JsonValue.Create((string)v);
			if (t == typeof(bool)) return JsonValue.Create((bool)v);
			if (t.IsEnum) return JsonValue.Create(Convert.ToInt64(v, CultureInfo.InvariantCulture));
			if (t == typeof(char)) return JsonValue.Create((int)(char)v);
			if (t == typeof(float)) { float f = (float)v; return float.IsNaN(f) || float.IsInfinity(f) ? JsonValue.Create(0) : JsonValue.Create(f); }
			if (t == typeof(double)) { double d = (double)v; return double.IsNaN(d) || double.IsInfinity(d) ? JsonValue.Create(0) : JsonValue.Create(d); }
			if (IsNumber(t)) return JsonValue.Create(Convert.ToDecimal(v, CultureInfo.InvariantCulture));
			// A list or array passed straight to ToJson is written as a JSON array here. Unity's
			// JsonUtility does not support a top-level array or list.
			if (v is IList list && (t.IsArray || t.IsGenericType))
			{
				Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				JsonArray a = new JsonArray();
				foreach (object item in list)
				{
					if (typeof(Object).IsAssignableFrom(et)) continue;
					a.Add(Write(item, et, depth + 1));
				}
				return a;
			}
			if (depth > 10) return null;
			JsonObject o = new JsonObject();
			foreach (FieldInfo f in Serializer.Fields(t))
			{
				// Object-typed fields are left out of the JSON entirely. Unity's JsonUtility
				// writes them as an object holding an instanceID.
				if (typeof(Object).IsAssignableFrom(f.FieldType)) continue;
				JsonNode n = Write(f.GetValue(v), f.FieldType, depth + 1);
				if (n != null || f.FieldType == typeof(string)) o[f.Name] = n;
			}
			return o;
		}

		static object Read(JsonNode node, Type t, object existing, int depth)
		{
			if (node == null) return t.IsValueType ? Activator.CreateInstance(t) : (t == typeof(string) ? null : existing);
			if (t == typeof(string))
			{
				if (node is JsonValue sv && sv.TryGetValue(out string s)) return s;
				return node.ToJsonString();
			}
			if (t == typeof(bool))
			{
				JsonValue bv = node as JsonValue;
				if (bv != null && bv.TryGetValue(out bool b)) return b;
				if (bv != null && bv.TryGetValue(out double bd)) return bd != 0;
				return false;
			}
			if (t.IsEnum)
			{
				JsonValue ev = node as JsonValue;
				if (ev != null && ev.TryGetValue(out string es)) return Enum.Parse(t, es, true);
				return Enum.ToObject(t, (long)Number(node));
			}
			if (t == typeof(char)) return (char)(int)Number(node);
			if (IsNumber(t)) return Convert.ChangeType(Number(node), t, CultureInfo.InvariantCulture);
			if (typeof(Object).IsAssignableFrom(t)) return existing;
			if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
			{
				Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				IList items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
				if (node is JsonArray ja)
					foreach (JsonNode n in ja)
						items.Add(Read(n, et, et.IsValueType || et == typeof(string) || typeof(Object).IsAssignableFrom(et) ? null : Serializer.NewInstance(et), depth + 1));
				if (!t.IsArray) return items;
				Array arr = Array.CreateInstance(et, items.Count);
				items.CopyTo(arr, 0);
				return arr;
			}
			if (!(node is JsonObject jo)) return existing;
			if (depth > 10) return existing;
			object target = existing ?? Serializer.NewInstance(t);
			Populate(jo, target, depth);
			return target;
		}

		static double Number(JsonNode node)
		{
			JsonValue v = node as JsonValue;
			if (v == null) return 0;
			if (v.TryGetValue(out double d)) return d;
			if (v.TryGetValue(out string s) && double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return d;
			if (v.TryGetValue(out bool b)) return b ? 1 : 0;
			return 0;
		}

		static void Populate(JsonObject jo, object target, int depth)
		{
			foreach (FieldInfo f in Serializer.Fields(target.GetType()))
			{
				JsonNode n;
				if (!jo.TryGetPropertyValue(f.Name, out n)) continue;
				if (typeof(Object).IsAssignableFrom(f.FieldType)) continue;
				object cur = f.GetValue(target);
				object val = Read(n, f.FieldType, cur, depth + 1);
				f.SetValue(target, val);
			}
		}
	}
}
