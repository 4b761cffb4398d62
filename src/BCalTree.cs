/*
 * Builds and evaluates arithmetic expression trees whose nodes each wrap one CalData token.
 * CreateFromList folds an infix token list into a tree, SetGetValueAction hands a name lookup to
 * every node, and Calculate evaluates children before parents, writing each result into the node's
 * CalData._value, which Value reads. The expected order is build, set the lookup, Calculate, then
 * read Value on the root.
 */
using System.Collections.Generic;
using UnityEngine;

public class BCalTree
{
	public CalData data;

	public BCalTree leftTree;

	public BCalTree rightTree;

	/// <summary>
	/// Called by D_Data leaves to fetch their value by name; a leaf without it evaluates to 0.
	/// </summary>
	public GetValue getValueAction;

	public delegate float GetValue(string name);

	public float Value
	{
		get
		{
			if (data != null)
			{
				return data._value;
			}
			Debug.LogError("BCalTree No Data");
			return 0f;
		}
	}

	/// <summary>
	/// Recurses through nodes already linked below this one, so call it after the tree is built.
	/// </summary>
	public void SetGetValueAction(GetValue act)
	{
		getValueAction = act;
		if (leftTree != null)
		{
			leftTree.SetGetValueAction(act);
		}
		if (rightTree != null)
		{
			rightTree.SetGetValueAction(act);
		}
	}

	public void Calculate()
	{
		if (rightTree != null)
		{
			if (data.type != CalData.D_Operator)
			{
				Debug.LogError("fuck one dog ");
			}
			if (leftTree != null)
			{
				leftTree.Calculate();
			}
			rightTree.Calculate();
			if (data.type == CalData.D_Operator)
			{
				// A missing left child counts as 0, so a unary minus node computes 0 - right.
				float leftValue = 0f;
				if (leftTree != null)
				{
					leftValue = leftTree.data._value;
				}
				float rightValue = rightTree.data._value;
				switch (data.oprator)
				{
				case '+':
					data._value = leftValue + rightValue;
					break;
				case '-':
					data._value = leftValue - rightValue;
					break;
				case '*':
					data._value = leftValue * rightValue;
					break;
				case '/':
					// A divisor closer to zero than 0.0001 gives 1 instead of dividing; the '%'
					// case below keeps the left value instead.
					if (Mathf.Abs(rightValue) < 0.0001f)
					{
						Debug.LogError("another is zero");
						data._value = 1f;
					}
					else
					{
						data._value = leftValue / rightValue;
					}
					break;
				case '%':
					if (Mathf.Abs(rightValue) < 0.0001f)
					{
						Debug.LogError("another is zero");
						data._value = leftValue;
					}
					else
					{
						data._value = leftValue % rightValue;
					}
					break;
				case '^':
					data._value = Mathf.Pow(leftValue, rightValue);
					break;
				case '@':
					data._value = Mathf.Max(leftValue, rightValue);
					break;
				case '#':
					data._value = Mathf.Min(leftValue, rightValue);
					break;
				}
			}
			else
			{
				Debug.LogError("no leaf!! " + data._valueName);
			}
		}
		else
		{
			if (data.type == CalData.D_RawData)
			{
				return;
			}
			if (data.type == CalData.D_Data)
			{
				if (getValueAction != null)
				{
					data._value = getValueAction(data._valueName);
				}
				else
				{
					data._value = 0f;
					Debug.LogError("no data!!:" + data._valueName);
				}
			}
			else
			{
				Debug.LogError("no leaf!!");
			}
		}
	}

	/// <summary>
	/// Tokens are pushed in reverse so they pop left to right. An operand is held while the next
	/// operator ranks higher; otherwise the pending operator takes the operand below it and this
	/// one as children and goes back on the input as an operand. Example a - b + c: '+' does not
	/// outrank '-', so '-' takes a and b, then '+' takes that and c. Returns null unless exactly
	/// one entry remains.
	/// </summary>
	public static BCalTree CreateFromList(List<CalData> dataList)
	{
		Stack<CalData> inputStack = new Stack<CalData>();
		Stack<CalData> workStack = new Stack<CalData>();
		int count = dataList.Count;
		for (int i = count - 1; i >= 0; i--)
		{
			dataList[i].Reset();
			inputStack.Push(dataList[i]);
		}
		while (inputStack.Count > 0)
		{
			CalData current = inputStack.Pop();
			// A closing bracket drops the left bracket and re-queues the inner result as an
			// operand.
			if (current.processType == CalData.D_RIGHT_BRA)
			{
				CalData inner = workStack.Pop();
				CalData leftBracket = workStack.Pop();
				inputStack.Push(inner);
			}
			else if (current.processType == CalData.D_RawData || current.processType == CalData.D_Data)
			{
				CalData top = null;
				if (workStack.Count > 0)
				{
					top = workStack.Peek();
				}
				if (top != null)
				{
					if (top.processType == CalData.D_Operator)
					{
						CalData next = null;
						if (inputStack.Count > 0)
						{
							next = inputStack.Peek();
						}
						if (next != null)
						{
							if (next.GetPriority() > top.GetPriority())
							{
								workStack.Push(current);
							}
							else
							{
								CalData op = workStack.Pop();
								bool hasLeft = false;
								if (workStack.Count > 0 && workStack.Peek().type != CalData.D_LEFT_BRA)
								{
									hasLeft = true;
								}
								if (hasLeft)
								{
									CalData left = workStack.Pop();
									op.SetTreeNode(left, current);
								}
								else
								{
									op.SetTreeNode(null, current);
								}
								inputStack.Push(op);
							}
						}
						else if (workStack.Count == 1)
						{
							// A lone operator at the end, such as a leading minus, takes only a
							// right child and stays on the stack as the result.
							workStack.Peek().SetTreeNode(null, current);
						}
						else if (workStack.Count > 1)
						{
							CalData lastOp = workStack.Pop();
							CalData lastLeft = workStack.Pop();
							lastOp.SetTreeNode(lastLeft, current);
							inputStack.Push(lastOp);
						}
					}
					else
					{
						workStack.Push(current);
					}
				}
				else
				{
					workStack.Push(current);
				}
			}
			else
			{
				workStack.Push(current);
			}
		}
		if (workStack.Count == 1)
		{
			return workStack.Pop().treeNode;
		}
		return null;
	}

	/// <summary>
	/// Prints in postfix order: left subtree, right subtree, then this node.
	/// </summary>
	public override string ToString()
	{
		string leftText = string.Empty;
		string rightText = string.Empty;
		if (leftTree != null)
		{
			leftText = leftTree.ToString();
		}
		if (rightTree != null)
		{
			rightText = rightTree.ToString();
		}
		return leftText + " " + rightText + " " + data.ToString();
	}
}
