// Part of the Facebook SDK stand-in: answers FB.API's graph queries from the signed-in FB.Account, as JSON text in Graph's shapes; a picture is a blank texture.
using System;
using System.Collections.Generic;
using Facebook;
using Facebook.MiniJSON;
using UnityEngine;

internal static class FBGraph
{
	internal static FBResult Answer(string query, HttpMethod method, Dictionary<string, string> form)
	{
		string path = (query ?? "").TrimStart('/');
		string fields = null;
		int width = 50, height = 50;
		int mark = path.IndexOf('?');
		if (mark >= 0)
		{
			foreach (string pair in path.Substring(mark + 1).Split('&'))
			{
				int eq = pair.IndexOf('=');
				string value = eq < 0 ? "" : Uri.UnescapeDataString(pair.Substring(eq + 1));
				switch (eq < 0 ? pair : pair.Substring(0, eq))
				{
					case "fields":
						fields = value;
						break;
					case "width":
						int.TryParse(value, out width);
						break;
					case "height":
						int.TryParse(value, out height);
						break;
				}
			}
			path = path.Substring(0, mark);
		}
		if (path.EndsWith("/picture"))
		{
			return new FBResult("", null, new Texture2D(width, height));
		}
		FBAccount user = FB.User;
		if (user == null)
		{
			return Fail("An active access token must be used to query information about the current user.");
		}
		switch (path)
		{
			case "me":
				return Ok(Node(user, fields ?? "id,name,email", true));
			case "me/friends":
				return Ok(Data(Nodes(user.Friends, fields ?? "id,name")));
			case "me/scores":
				if (method != HttpMethod.POST)
				{
					return Ok(Data(user.Score.HasValue ? new List<object> { Score(user) } : new List<object>()));
				}
				long score;
				if (!FB.Granted("publish_actions"))
				{
					return Fail("(#200) Requires extended permission: publish_actions");
				}
				if (form == null || !form.ContainsKey("score") || !long.TryParse(form["score"], out score))
				{
					return Fail("(#100) score is required");
				}
				user.Score = score;
				return new FBResult("true", null, null);
			case "app/scores":
				List<FBAccount> players = new List<FBAccount>(user.Friends);
				players.Insert(0, user);
				players.RemoveAll(p => !p.Score.HasValue);
				players.Sort((a, b) => b.Score.Value.CompareTo(a.Score.Value));
				List<object> scores = new List<object>();
				for (int i = 0; i < players.Count && i < 20; i++)
				{
					scores.Add(Score(players[i]));
				}
				return Ok(Data(scores));
		}
		return Fail("Unsupported " + method + " request: " + query);
	}

	static FBResult Ok(object answer)
	{
		return new FBResult(Json.Serialize(answer), null, null);
	}

	static FBResult Fail(string error)
	{
		FbDebug.Log(error);
		// The error body carries only a message, whereas Graph's error object also gives a type
		// and a code.
		return new FBResult(Json.Serialize(new Dictionary<string, object> { { "error", new Dictionary<string, object> { { "message", error } } } }), error, null);
	}

	static Dictionary<string, object> Data(List<object> items)
	{
		return new Dictionary<string, object> { { "data", items } };
	}

	static Dictionary<string, object> Score(FBAccount player)
	{
		return new Dictionary<string, object> { { "user", new Dictionary<string, object> { { "id", player.Id }, { "name", player.Name } } }, { "score", player.Score.Value } };
	}

	static List<object> Nodes(List<FBAccount> players, string fields)
	{
		List<object> nodes = new List<object>();
		foreach (FBAccount player in players)
		{
			nodes.Add(Node(player, fields, false));
		}
		return nodes;
	}

	// fields as Graph takes them: "id,name,score,friends.fields(id,name,score)"
	static Dictionary<string, object> Node(FBAccount player, string fields, bool self)
	{
		Dictionary<string, object> node = new Dictionary<string, object>();
		int depth = 0, start = 0;
		for (int i = 0; i <= fields.Length; i++)
		{
			char c = i < fields.Length ? fields[i] : ',';
			depth += c == '(' ? 1 : c == ')' ? -1 : 0;
			if (c != ',' || depth > 0)
			{
				continue;
			}
			string field = fields.Substring(start, i - start).Trim();
			start = i + 1;
			int cut = field.IndexOfAny(new[] { '.', '(' });
			int sub = field.IndexOf(".fields(");
			// A field name that no case lists is left out of the node without a word, whereas
			// Graph answers with an error for a field that does not exist.
			switch (cut < 0 ? field : field.Substring(0, cut))
			{
				case "id":
					node["id"] = player.Id;
					break;
				case "name":
					node["name"] = player.Name;
					break;
				case "email":
					if (self && player.Email != null && FB.Granted("email"))
					{
						node["email"] = player.Email;
					}
					break;
				case "score":
					if (player.Score.HasValue)
					{
						node["score"] = Data(new List<object> { Score(player) });
					}
					break;
				case "friends":
					node["friends"] = Data(Nodes(player.Friends, sub < 0 ? "id,name" : field.Substring(sub + 8, field.LastIndexOf(')') - sub - 8)));
					break;
			}
		}
		return node;
	}
}
