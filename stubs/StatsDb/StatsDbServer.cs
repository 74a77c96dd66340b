// Stand-in for the online document database (CouchDB/Cloudant style) behind URL.matchmakerDB and URL.playerStatsDB, plus the internet check, the save-file upload host and the published sheets: an in-memory HTTP server on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace StatsDb
{
	public class StatsDbServer : IDisposable
	{
		public int Port;
		public string HostMap;

		HttpListener listener;
		Thread thread;
		readonly object gate = new object();
		// database name -> document id -> document (with _id and _rev)
		readonly Dictionary<string, SortedDictionary<string, JsonObject>> databases = new Dictionary<string, SortedDictionary<string, JsonObject>>();

		public static StatsDbServer Start(int port = 0)
		{
			StatsDbServer server = new StatsDbServer();
			for (int attempt = 0; ; attempt++)
			{
				int tryPort = port != 0 ? port : FreePort();
				HttpListener l = new HttpListener();
				l.Prefixes.Add("http://127.0.0.1:" + tryPort + "/");
				try
				{
					l.Start();
				}
				catch (HttpListenerException)
				{
					if (port != 0 || attempt >= 10) throw;
					continue;
				}
				server.listener = l;
				server.Port = tryPort;
				break;
			}
			string hostPort = "127.0.0.1:" + server.Port;
			server.HostMap = "stats-db.example=" + hostPort + ";www.google.com=" + hostPort + ";savedata.example=" + hostPort + ";docs.google.com=" + hostPort;
			server.thread = new Thread(server.Serve) { IsBackground = true, Name = "StatsDbServer" };
			server.thread.Start();
			return server;
		}

		static int FreePort()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		public void Dispose()
		{
			try { listener.Close(); } catch (ObjectDisposedException) { }
		}

		void Serve()
		{
			while (true)
			{
				HttpListenerContext context;
				try { context = listener.GetContext(); }
				catch (Exception) { return; }
				int status;
				JsonNode reply = null;
				byte[] sheet = null;
				try
				{
					string body;
					using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
					string file = SheetFile(context.Request.Url.AbsolutePath, context.Request.QueryString);
					if (file == null)
						lock (gate) reply = Handle(context.Request.HttpMethod, context.Request.Url.AbsolutePath, context.Request.QueryString, body, out status);
					else
					{
						// a published sheet byte for byte, 404 where none is
						sheet = File.Exists(file) ? File.ReadAllBytes(file) : null;
						status = sheet != null ? 200 : 404;
						reply = Error("not_found", "sheet not published");
					}
				}
				catch (Exception e)
				{
					status = 400;
					reply = Error("bad_request", e.Message);
				}
				try
				{
					byte[] bytes = sheet ?? Encoding.UTF8.GetBytes(reply.ToJsonString());
					context.Response.StatusCode = status;
					context.Response.ContentType = sheet != null ? "text/csv" : "application/json";
					context.Response.ContentLength64 = bytes.Length;
					context.Response.OutputStream.Write(bytes, 0, bytes.Length);
					context.Response.Close();
				}
				catch (Exception) { }
			}
		}

		// A published sheet's file, <sheets folder>/<key>/<gid>.csv, for /spreadsheet/pub?key=K&gid=G or /spreadsheets/d/[e/]K/pub?gid=G; null for other paths
		static string SheetFile(string path, System.Collections.Specialized.NameValueCollection query)
		{
			string[] parts = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length < 2 || !parts[0].StartsWith("spreadsheet", StringComparison.Ordinal) || parts[parts.Length - 1] != "pub") return null;
			string folder = Environment.GetEnvironmentVariable("STUB_SHEETS_PATH");
			if (string.IsNullOrEmpty(folder)) folder = Path.Combine(UnityEngine.Application.persistentDataPath, "Sheets");
			return Path.Combine(folder, query["key"] ?? parts[parts.Length - 2], query["gid"] + ".csv");
		}

		JsonNode Handle(string method, string path, System.Collections.Specialized.NameValueCollection query, string body, out int status)
		{
			status = 200;
			string[] parts = path.Split('/', StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToArray();
			if (parts.Length == 0)
				return new JsonObject { ["couchdb"] = "Welcome" };

			SortedDictionary<string, JsonObject> db;
			// Any database name is created on its first request, whereas CouchDB answers 404 for a
			// database that was never created.
			if (!databases.TryGetValue(parts[0], out db))
				databases[parts[0]] = db = new SortedDictionary<string, JsonObject>(StringComparer.Ordinal);

			if (parts.Length == 1 && method == "POST")
				return Write(db, JsonNode.Parse(body).AsObject(), out status);
			if (parts.Length == 2 && parts[1] == "_all_docs" && method == "GET")
				return AllDocs(db, query);
			if (parts.Length == 2 && parts[1] == "_find" && method == "POST")
				return Find(db, JsonNode.Parse(body).AsObject());
			if (parts.Length == 5 && parts[1] == "_design" && parts[3] == "_view" && method == "GET")
				return View(db, parts[2], parts[4], query);
			if (parts.Length == 5 && parts[1] == "_design" && parts[3] == "_search" && method == "GET")
				return Search(db, query);
			if (parts.Length == 2 && method == "GET")
			{
				JsonObject doc;
				if (db.TryGetValue(parts[1], out doc))
					return doc.DeepClone();
				status = 404;
				return Error("not_found", "missing");
			}
			status = 404;
			return Error("not_found", "unknown request");
		}

		static JsonObject Error(string error, string reason)
		{
			return new JsonObject { ["error"] = error, ["reason"] = reason };
		}

		// POST /db: create (new id if none), update (matching _rev) or delete (_deleted) a document
		static JsonNode Write(SortedDictionary<string, JsonObject> db, JsonObject doc, out int status)
		{
			string id = (string)doc["_id"] ?? Guid.NewGuid().ToString("N");
			string rev = (string)doc["_rev"];
			JsonObject existing;
			db.TryGetValue(id, out existing);
			if ((existing == null && rev != null) || (existing != null && rev != (string)existing["_rev"]))
			{
				status = 409;
				return Error("conflict", "Document update conflict.");
			}

			int generation = existing == null ? 1 : int.Parse(((string)existing["_rev"]).Split('-')[0], CultureInfo.InvariantCulture) + 1;
			// The part after the dash is a random GUID, whereas CouchDB derives it from the
			// document's content, so identical writes get different revisions here.
			string newRev = generation + "-" + Guid.NewGuid().ToString("N");
			// A deleted document is dropped outright with no tombstone, so a later GET reports
			// reason missing, where CouchDB keeps a tombstone and reports deleted.
			if (doc["_deleted"] != null && (bool)doc["_deleted"])
			{
				db.Remove(id);
			}
			else
			{
				doc["_id"] = id;
				doc["_rev"] = newRev;
				db[id] = doc;
			}
			status = 201;
			return new JsonObject { ["ok"] = true, ["id"] = id, ["rev"] = newRev };
		}

		static JsonNode AllDocs(SortedDictionary<string, JsonObject> db, System.Collections.Specialized.NameValueCollection query)
		{
			// Only include_docs is read; limit, skip, keys and startkey are ignored, where CouchDB
			// honours them.
			bool includeDocs = query["include_docs"] == "true";
			JsonArray rows = new JsonArray();
			foreach (KeyValuePair<string, JsonObject> kv in db)
			{
				JsonObject row = new JsonObject { ["id"] = kv.Key, ["key"] = kv.Key, ["value"] = new JsonObject { ["rev"] = (string)kv.Value["_rev"] } };
				if (includeDocs) row["doc"] = kv.Value.DeepClone();
				rows.Add(row);
			}
			return new JsonObject { ["total_rows"] = db.Count, ["offset"] = 0, ["rows"] = rows };
		}

		// _find with an equality selector and an optional list of fields
		static JsonNode Find(SortedDictionary<string, JsonObject> db, JsonObject request)
		{
			// Selector values are compared whole with DeepEquals, so operator objects such as $gt
			// match only a field holding that very object, and no default limit of 25 is applied
			// as CouchDB's _find does.
			JsonObject selector = request["selector"] as JsonObject ?? new JsonObject();
			JsonArray fields = request["fields"] as JsonArray;
			JsonArray docs = new JsonArray();
			foreach (JsonObject doc in db.Values)
			{
				if (!selector.All(kv => JsonNode.DeepEquals(doc[kv.Key], kv.Value))) continue;
				if (fields == null)
				{
					docs.Add(doc.DeepClone());
					continue;
				}
				JsonObject picked = new JsonObject();
				foreach (JsonNode field in fields)
					if (doc[(string)field] != null) picked[(string)field] = doc[(string)field].DeepClone();
				docs.Add(picked);
			}
			return new JsonObject { ["docs"] = docs };
		}

		// The design documents: the map function of each view the game reads
		static IEnumerable<KeyValuePair<JsonNode, JsonNode>> Map(string design, string view, JsonObject doc)
		{
			// A design or view name not listed here emits no rows, whereas CouchDB answers 404 for
			// a missing design document or view.
			if (design == "StereoType")
			{
				// "<stereotype>-<gender>-<sexuality>": the matching avatars keyed by times used
				string[] wanted = view.Split('-');
				if (wanted.Length == 3 && (string)doc["stereotype"] == wanted[0] && (string)doc["gender"] == wanted[1] && (string)doc["sexuality"] == wanted[2])
					yield return new KeyValuePair<JsonNode, JsonNode>(doc["times_used"]?.DeepClone(), null);
			}
			else if (design == "player_stats_view" && view == "leaderboard_info")
			{
				yield return new KeyValuePair<JsonNode, JsonNode>(doc["_id"].DeepClone(), Pick(doc, "online_name", "generated_name", "stats"));
			}
			else if (design == "player_stats_view" && view == "card_info")
			{
				yield return new KeyValuePair<JsonNode, JsonNode>(doc["_id"].DeepClone(), Pick(doc, "online_name", "generated_name", "xp", "reputation", "prestige"));
			}
		}

		static JsonObject Pick(JsonObject doc, params string[] fields)
		{
			JsonObject picked = new JsonObject();
			foreach (string field in fields)
				if (doc[field] != null) picked[field] = doc[field].DeepClone();
			return picked;
		}

		static JsonNode View(SortedDictionary<string, JsonObject> db, string design, string view, System.Collections.Specialized.NameValueCollection query)
		{
			var emitted = new List<(JsonNode key, JsonNode value, JsonObject doc)>();
			foreach (JsonObject doc in db.Values)
				foreach (KeyValuePair<JsonNode, JsonNode> kv in Map(design, view, doc))
					emitted.Add((kv.Key, kv.Value, doc));
			// Keys sort numerically when both are numbers and otherwise by their JSON text, not by
			// CouchDB's collation of null, booleans, numbers, strings, arrays and objects.
			emitted.Sort((a, b) => CompareKeys(a.key, b.key) != 0 ? CompareKeys(a.key, b.key) : string.CompareOrdinal((string)a.doc["_id"], (string)b.doc["_id"]));

			IEnumerable<(JsonNode key, JsonNode value, JsonObject doc)> rows = emitted;
			// Only key, limit and include_docs are honoured; startkey, endkey, skip, descending
			// and reduce are not.
			if (query["key"] != null)
			{
				JsonNode key = JsonNode.Parse(query["key"]);
				rows = rows.Where(r => JsonNode.DeepEquals(r.key, key));
			}
			if (query["limit"] != null)
				rows = rows.Take(int.Parse(query["limit"], CultureInfo.InvariantCulture));

			bool includeDocs = query["include_docs"] == "true";
			JsonArray result = new JsonArray();
			foreach (var r in rows)
			{
				JsonObject row = new JsonObject { ["id"] = (string)r.doc["_id"], ["key"] = r.key?.DeepClone(), ["value"] = r.value?.DeepClone() };
				if (includeDocs) row["doc"] = r.doc.DeepClone();
				result.Add(row);
			}
			return new JsonObject { ["total_rows"] = emitted.Count, ["offset"] = 0, ["rows"] = result };
		}

		static int CompareKeys(JsonNode a, JsonNode b)
		{
			if (a is JsonValue va && b is JsonValue vb && va.TryGetValue(out double da) && vb.TryGetValue(out double db))
				return da.CompareTo(db);
			return string.CompareOrdinal(a?.ToJsonString(), b?.ToJsonString());
		}

		// Search with a Lucene query of field:value, field:"value" and field:[low TO high] terms joined by AND / OR
		// (AND binds first); bookmark is the offset of the next page
		static JsonNode Search(SortedDictionary<string, JsonObject> db, System.Collections.Specialized.NameValueCollection query)
		{
			// Every design document and index name searches all documents of the database, whereas
			// Cloudant answers 404 for an index it lacks.
			List<List<string[]>> anyOf = ParseQuery(query["q"] ?? string.Empty);
			List<JsonObject> hits = db.Values.Where(doc => anyOf.Any(allOf => allOf.All(term => Matches(doc, term)))).ToList();

			// The bookmark is a plain decimal offset, while Cloudant's is an opaque string.
			int skip = query["bookmark"] != null ? int.Parse(query["bookmark"], CultureInfo.InvariantCulture) : 0;
			int limit = query["limit"] != null ? int.Parse(query["limit"], CultureInfo.InvariantCulture) : 25;
			bool includeDocs = query["include_docs"] == "true";
			HashSet<string> fields = new HashSet<string>(anyOf.SelectMany(allOf => allOf.Select(term => term[0])));

			JsonArray rows = new JsonArray();
			foreach (JsonObject doc in hits.Skip(skip).Take(limit))
			{
				JsonObject row = new JsonObject { ["id"] = (string)doc["_id"], ["fields"] = Pick(doc, fields.ToArray()) };
				if (includeDocs) row["doc"] = doc.DeepClone();
				rows.Add(row);
			}
			return new JsonObject { ["total_rows"] = hits.Count, ["bookmark"] = (skip + rows.Count).ToString(CultureInfo.InvariantCulture), ["rows"] = rows };
		}

		// Each term is {field, value} or {field, low, high, inclusive}
		static List<List<string[]>> ParseQuery(string q)
		{
			List<List<string[]>> anyOf = new List<List<string[]>> { new List<string[]>() };
			foreach (string token in Tokens(q))
			{
				if (token == "OR") anyOf.Add(new List<string[]>());
				else if (token != "AND") anyOf[anyOf.Count - 1].Add(Term(token));
			}
			return anyOf;
		}

		// Splits at spaces outside quotes and range brackets
		static IEnumerable<string> Tokens(string q)
		{
			StringBuilder sb = new StringBuilder();
			bool quoted = false;
			int depth = 0;
			for (int i = 0; i < q.Length; i++)
			{
				char c = q[i];
				if (c == '\\' && i + 1 < q.Length) { sb.Append(c).Append(q[++i]); continue; }
				if (c == '"') quoted = !quoted;
				else if (!quoted && (c == '[' || c == '{')) depth++;
				else if (!quoted && (c == ']' || c == '}')) depth--;
				if (c == ' ' && !quoted && depth == 0)
				{
					if (sb.Length > 0) yield return sb.ToString();
					sb.Clear();
				}
				else sb.Append(c);
			}
			if (sb.Length > 0) yield return sb.ToString();
		}

		static string[] Term(string token)
		{
			int colon = token.IndexOf(':');
			if (colon < 0) throw new FormatException("term without a field: " + token);
			string field = token.Substring(0, colon);
			string value = token.Substring(colon + 1);
			if (value.StartsWith('[') || value.StartsWith('{'))
			{
				string[] bounds = value.Substring(1, value.Length - 2).Split(" TO ");
				return new[] { field, Unescape(bounds[0].Trim()), Unescape(bounds[1].Trim()), value[0] == '[' ? "1" : "0" };
			}
			if (value.StartsWith('"')) value = value.Substring(1, value.Length - 2);
			return new[] { field, Unescape(value) };
		}

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
				if (s[i] != '\\' || ++i < s.Length) sb.Append(s[i]);
			return sb.ToString();
		}

		static bool Matches(JsonObject doc, string[] term)
		{
			JsonNode node = doc[term[0]];
			if (node == null) return false;
			string value = node is JsonValue v && v.TryGetValue(out string s) ? s : node.ToJsonString();
			// A plain term must equal the whole field value, ignoring case, whereas Cloudant's
			// standard analyzer matches single words within text.
			if (term.Length == 2)
				return string.Equals(value, term[1], StringComparison.OrdinalIgnoreCase);
			bool inclusive = term[3] == "1";
			return InBound(value, term[1], true, inclusive) && InBound(value, term[2], false, inclusive);
		}

		static bool InBound(string value, string bound, bool lower, bool inclusive)
		{
			if (bound == "*" || bound == "Infinity" || bound == "-Infinity") return true;
			int c = double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double dv) && double.TryParse(bound, NumberStyles.Float, CultureInfo.InvariantCulture, out double db)
				? dv.CompareTo(db) : string.CompareOrdinal(value, bound);
			return lower ? (c > 0 || (inclusive && c == 0)) : (c < 0 || (inclusive && c == 0));
		}
	}
}
