/// <summary>
/// One formula token. processType starts equal to type and becomes 0 once an operator has its
/// children.
/// </summary>
public class CalData
{
	public const int D_RawData = 0;

	public const int D_Data = 1;

	public const int D_Operator = 2;

	public const int D_LEFT_BRA = 3;

	public const int D_RIGHT_BRA = 4;

	public global::System.Collections.Generic.Dictionary<string, float> dataMap;

	public string _valueName = string.Empty;

	public int type;

	public int processType;

	public float _value;

	public char oprator;

	public BCalTree treeNode;

	/// <summary>
	/// A single character is a bracket, an operator in MathParser.keepChar, or an operand. Any text
	/// that float.Parse rejects becomes a variable name.
	/// </summary>
	public CalData(string D)
	{
		if (D.Length == 1)
		{
			char c = D.ToCharArray()[0];
			if (c.Equals('('))
			{
				type = 3;
			}
			else if (c.Equals(')'))
			{
				type = 4;
			}
			else if (MathParser.keepChar.Contains(c))
			{
				type = 2;
				oprator = c;
			}
			else
			{
				try
				{
					_value = float.Parse(D);
					type = 0;
				}
				catch (global::System.Exception)
				{
					_valueName = D;
					type = 1;
				}
			}
		}
		else
		{
			try
			{
				_value = float.Parse(D, global::System.Globalization.CultureInfo.InvariantCulture);
				type = 0;
			}
			catch (global::System.Exception)
			{
				_valueName = D;
				type = 1;
			}
		}
		treeNode = new BCalTree();
		treeNode.data = this;
		processType = type;
	}

	public void Reset()
	{
		processType = type;
	}

	public void SetTreeNode(CalData d1, CalData d2)
	{
		if (treeNode != null)
		{
			if (d1 != null)
			{
				treeNode.leftTree = d1.treeNode;
			}
			treeNode.rightTree = d2.treeNode;
			processType = 0;
			// Only '-' may lack a left operand without being logged.
			if (d1 == null || d1.treeNode == null)
			{
				if (type == 2)
				{
					if (oprator != '-')
					{
						global::UnityEngine.Debug.Log((object)("treeNode error:" + (d1 != null ? d1.Value : null)));
					}
				}
				else
				{
					global::UnityEngine.Debug.Log((object)("treeNode error:" + (d1 != null ? d1.Value : null)));
				}
			}
			if (d2.treeNode == null)
			{
				global::UnityEngine.Debug.Log((object)("treeNode error:" + d2.Value));
			}
		}
		else
		{
			global::UnityEngine.Debug.Log((object)("treeNode error:" + Value));
		}
	}

	/// <summary>
	/// '(' ranks 3, so an operand placed before a bracket always waits. All operators other than +
	/// and - share rank 2 and are applied left to right, so "2 * 3 ^ 2" gives 36.
	/// </summary>
	public int GetPriority()
	{
		if (type == 3)
		{
			return 3;
		}
		if (type == 2)
		{
			int result = 0;
			switch (oprator)
			{
			case '+':
				result = 1;
				break;
			case '-':
				result = 1;
				break;
			case '*':
				result = 2;
				break;
			case '/':
				result = 2;
				break;
			case '^':
				result = 2;
				break;
			case '%':
				result = 2;
				break;
			case '@':
				result = 2;
				break;
			case '#':
				result = 2;
				break;
			}
			return result;
		}
		return 0;
	}

	public override string ToString()
	{
		switch (type)
		{
		case 0:
			return " Raw:" + _value;
		case 1:
			return " Data:" + _valueName;
		case 2:
			return " OPER:" + oprator;
		case 3:
			return " BR:(";
		case 4:
			return " BR:)";
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Variables read dataMap here and give 0 when the name is absent.
	/// </summary>
	public object Value
	{
		get
		{
			switch (type)
			{
			case 0:
				return _value;
			case 1:
				if (dataMap != null && dataMap.ContainsKey(_valueName))
				{
					return dataMap[_valueName];
				}
				return 0;
			case 2:
				return oprator;
			case 3:
				return "(";
			case 4:
				return ")";
			default:
				return 0;
			}
		}
	}
}
