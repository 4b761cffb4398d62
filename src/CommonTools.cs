using System.Collections.Generic;
using System.Text;

public class CommonTools
{
	static Dictionary<string, string> rewardNames = new Dictionary<string, string>
	{
		{"gold", "宝石"}, {"cash", "金币"}, {"silver", "银币"}, {"bloodbox", "血包"}, {"ammobox", "弹药箱"},
		{"inject", "针剂"}, {"bullet", "子弹"}, {"grenade", "手雷"}, {"boxgold", "金宝箱"},
		{"boxsilver", "银宝箱"}, {"boxcopper", "铜宝箱"}, {"hongbao", "红包"}, {"socks", "圣诞袜"},
		{"yuebing", "月饼"}, {"zongzi", "粽子"},
	};

	/// <summary>
	/// "gold,20;cash,6000" gives "宝石 x20\n金币 x6000"; a gun ("AK47,AK47") gives its name and
	/// "texture,AK47" the skin.
	/// </summary>
	public static string ConvertRewardString(string reward)
	{
		List<string> lines = new List<string>();
		foreach (string entry in reward.Split(new char[]{';'}, System.StringSplitOptions.RemoveEmptyEntries))
		{
			string[] kv = entry.Split(',');
			string name;
			int count;
			if (!int.TryParse(kv[1], out count))
			{
				lines.Add(kv[0] == "texture" ? kv[1] + "皮肤" : kv[0]);
			}
			else
			{
				lines.Add((rewardNames.TryGetValue(kv[0], out name) ? name : kv[0]) + " x" + count);
			}
		}
		return string.Join("\n", lines);
	}

	/// <summary>
	/// Seconds as "hh:mm:ss", e.g. 3725 gives "01:02:05".
	/// </summary>
	public static string FormatTime(int seconds)
	{
		return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
	}

	/// <summary>
	/// Base64 of the UTF-8 text. Decoding a missing key's default "null" gives no JSON, so a load
	/// reading it falls back.
	/// </summary>
	public static string EncodeString(string text)
	{
		return System.Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
	}

	public static string DecodeString(string text)
	{
		return Encoding.UTF8.GetString(System.Convert.FromBase64String(text));
	}
}
