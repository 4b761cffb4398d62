/*
 * Checks the formula evaluator, the SafeInt and SafeFloat wrappers, the tips loader and the
 * hierarchy search helper through their public calls. Formulas go through Calc, which splits the
 * text into tokens, builds a tree from them and evaluates it. The tip and helper tests begin with
 * TestSetup.Fresh.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class FormulaTests
{
	/// <summary>
	/// Tokens are split on single spaces, so every operator, parenthesis and operand must stand
	/// apart. Variables are looked up in the dictionary, so a formula that names one throws when
	/// vars is null or lacks that key.
	/// </summary>
	static float Calc(string formula, Dictionary<string, float> vars = null)
	{
		List<CalData> tokens = formula.Split(' ').Select(t => new CalData(t)).ToList();
		BCalTree tree = BCalTree.CreateFromList(tokens);
		tree.SetGetValueAction(name => vars[name]);
		tree.Calculate();
		return tree.Value;
	}

	[Fact]
	public void FormulaWithVariablesIsCalculated()
	{
		Assert.Equal(10f, Calc("a * 2 + b", new Dictionary<string, float> { { "a", 3 }, { "b", 4 } }));
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		// German culture uses a comma as its decimal separator, so the expected 3 for 1.5 * 2
		// requires number tokens to parse the same under any current culture.
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		Assert.Equal(3f, Calc("1.5 * 2"));
		System.Globalization.CultureInfo.CurrentCulture = culture;
	}

	/// <summary>
	/// The expected values fix the rules. 8 - 2 - 1 is 5, so subtraction groups from the left. 2 *
	/// 3 ^ 2 is 36, so the product is squared. Division by zero must give 1, and modulo by zero
	/// must leave the left operand.
	/// </summary>
	[Theory]
	[InlineData("1 + 2 * 3", 7f)]
	[InlineData("8 - 2 - 1", 5f)]
	[InlineData("2 * 3 ^ 2", 36f)]
	[InlineData("( 1 + 2 ) * 3", 9f)]
	[InlineData("- 3 + 5", 2f)]
	[InlineData("6 / 0", 1f)]
	[InlineData("7 % 0", 7f)]
	[InlineData("2 @ 5 + 1", 6f)]
	[InlineData("2 # 5", 2f)]
	public void OperatorsKeepTheirRules(string formula, float expected)
	{
		Assert.Equal(expected, Calc(formula), 4);
	}

	[Fact]
	public void SafeValuesKeepAddDeleteAndSet()
	{
		// 1023 + 100 - 23 = 1100, and 1.5 + 2.25 - 0.5 = 3.25.
		SafeInt i = new SafeInt(1023);
		i.Add(100);
		i.Delete(23);
		Assert.Equal(1100, i.Value);
		i.Value = -123;
		Assert.Equal(-123, i.Value);
		SafeFloat f = new SafeFloat(1.5f);
		f.Add(2.25f);
		f.Delete(0.5f);
		Assert.Equal(3.25f, f.Value, 4);
		f.Value = -7f;
		Assert.Equal(-7f, f.Value, 4);
	}

	[Fact]
	public void TamperedSafeValueFallsBackToDefault()
	{
		// The second constructor argument is the value that Value is expected to return after the
		// error call.
		SafeInt i = new SafeInt(9999, -1);
		i.ValueBError();
		Assert.Equal(-1, i.Value);
		SafeFloat f = new SafeFloat(10f, 2f);
		f.ValueAError();
		Assert.Equal(2f, f.Value);
	}

	[Fact]
	public void TipComesFromTheShippedFileAndAMissingFileIsRetried()
	{
		TestSetup.Fresh();
		// Clearing the private isInited flag makes the loader read the config again. The empty
		// temporary dataPath makes that first read fail.
		typeof(ProfileTipsDatas).GetField("isInited", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
		string dataPath = Application.dataPath;
		Application.dataPath = Directory.CreateTempSubdirectory().FullName;
		try
		{
			Assert.Equal(string.Empty, ProfileTipsDatas.GetRandomTip());
			Assert.Contains(Debug.lines, l => l.Contains("Not Exist TextAsset Resource : GameData/Configs/TipsConfigs"));
		}
		finally
		{
			Application.dataPath = dataPath;
		}
		string tip = ProfileTipsDatas.GetRandomTip();
		string file = File.ReadAllText(Path.Combine(dataPath, "Resources/GameData/Configs/TipsConfigs.json"));
		Assert.Contains("\"" + tip + "\"", file);
	}

	[Fact]
	public void HelperFindsInactiveObjectsAndComponentsInAHierarchy()
	{
		TestSetup.Fresh();
		GameObject root = new GameObject("root");
		GameObject child = new GameObject("child");
		child.transform.parent = root.transform;
		GameObject grandchild = new GameObject("deep");
		grandchild.transform.parent = child.transform;
		grandchild.AddComponent<UILabel>();
		// The inactive middle object must not hide its descendants from the search. Looking up
		// "child" for a UILabel finds nothing, because only "deep" carries one.
		child.SetActive(false);
		Assert.Same(grandchild, Helper.GetGameObject(root, "deep"));
		Assert.Null(Helper.GetGameObject(root, "none"));
		Assert.Same(grandchild.GetComponent<UILabel>(), Helper.GetComponent(root, "deep", typeof(UILabel)));
		Assert.Null(Helper.GetComponent(root, "child", typeof(UILabel)));
		Assert.Single(Helper.GetComponents(root, typeof(UILabel)));
	}
}
