/*
 * Represents one expression token, parsed from a string into a number, a named variable, an
 * operator or a bracket, and owns the BCalTree node that wraps it. type stays as parsed, while
 * processType is what BCalTree.CreateFromList tests: it becomes D_RawData once an operator has
 * been given children, so the folded operator counts as an operand, and Reset restores it.
 */
using System.Collections.Generic;
using UnityEngine;

public class CalData
{
	public const int D_RawData = 0;

	public const int D_Data = 1;

	public const int D_Operator = 2;

	public const int D_LEFT_BRA = 3;

	public const int D_RIGHT_BRA = 4;

	public Dictionary<string, float> dataMap;

	public string _valueName = string.Empty;

	public int type;

	public int processType;

	public float _value;

	public char oprator;

	public BCalTree treeNode;

	public CalData(string token)
	{
		// Single characters are checked for brackets and MathParser.keepChar operators first;
		// otherwise a token that parses as a number, such as "2.5", is raw data and anything else,
		// such as "hp", is a named value. Only longer tokens are parsed with the invariant
		// culture.
		if (token.Length == 1)
		{
			char c = token[0];
			if (c.Equals('('))
			{
				type = D_LEFT_BRA;
			}
			else if (c.Equals(')'))
			{
				type = D_RIGHT_BRA;
			}
			else if (MathParser.keepChar.Contains(c))
			{
				type = D_Operator;
				oprator = c;
			}
			else
			{
				try
				{
					_value = float.Parse(token);
					type = D_RawData;
				}
				catch (System.Exception)
				{
					_valueName = token;
					type = D_Data;
				}
			}
		}
		else
		{
			try
			{
				_value = float.Parse(token, System.Globalization.CultureInfo.InvariantCulture);
				type = D_RawData;
			}
			catch (System.Exception)
			{
				_valueName = token;
				type = D_Data;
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

	public void SetTreeNode(CalData left, CalData right)
	{
		if (treeNode != null)
		{
			if (left != null)
			{
				treeNode.leftTree = left.treeNode;
			}
			treeNode.rightTree = right.treeNode;
			processType = D_RawData;
			// Only a '-' operator is expected without a left child, as a unary minus; other cases
			// just log.
			if (left == null || left.treeNode == null)
			{
				if (type == D_Operator)
				{
					if (oprator != '-')
					{
						Debug.Log("treeNode error:" + (left != null ? left.Value : null));
					}
				}
				else
				{
					Debug.Log("treeNode error:" + (left != null ? left.Value : null));
				}
			}
			if (right.treeNode == null)
			{
				Debug.Log("treeNode error:" + right.Value);
			}
		}
		else
		{
			Debug.Log("treeNode error:" + Value);
		}
	}

	/// <summary>
	/// Brackets rank 3, '+' and '-' rank 1, the other operators 2, operands 0; only a strictly
	/// higher rank delays folding.
	/// </summary>
	public int GetPriority()
	{
		if (type == D_LEFT_BRA)
		{
			return 3;
		}
		if (type == D_Operator)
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
		case D_RawData:
			return " Raw:" + _value;
		case D_Data:
			return " Data:" + _valueName;
		case D_Operator:
			return " OPER:" + oprator;
		case D_LEFT_BRA:
			return " BR:(";
		case D_RIGHT_BRA:
			return " BR:)";
		default:
			return string.Empty;
		}
	}

	public object Value
	{
		get
		{
			switch (type)
			{
			case D_RawData:
				return _value;
			case D_Data:
				if (dataMap != null && dataMap.ContainsKey(_valueName))
				{
					return dataMap[_valueName];
				}
				return 0;
			case D_Operator:
				return oprator;
			case D_LEFT_BRA:
				return "(";
			case D_RIGHT_BRA:
				return ")";
			default:
				return 0;
			}
		}
	}
}
