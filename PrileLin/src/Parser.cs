/*
 * Turns a search phrase into a tree of Expression nodes, then into an SQL condition. The Parse
 * methods share one index passed by reference. GetToken classifies what comes next, GetString and
 * GetUnquotedString read terms, and the recursive Parse links them into And, Or and Not nodes.
 * BuildWhereClause then walks the finished tree.
 */
using System;
using System.Data.OleDb;

namespace PrileLin
{
	public class Parser
	{
		public enum Tokens
		{
			None,
			LeftParenthesis,
			RightParenthesis,
			DoubleQuote,
			Or,
			Not,
			And,
			Space,
			Expression,
			String
		}

		/// <summary>
		/// A String node uses Value only, a Not node uses Left only, and And and Or nodes use both
		/// Left and Right.
		/// </summary>
		public class Expression
		{
			public Tokens Token     = Tokens.None;
			public Expression Left  = null;
			public Expression Right = null;
			public string Value     = null;

			public Expression(Tokens token, Expression lvalue)
			{
				Token = token; Left = lvalue;
			}

			public Expression(Tokens token, Expression lvalue, Expression rvalue)
			{
				Token = token; Left = lvalue; Right = rvalue;
			}

			public Expression(string text)
			{
				Value = text; Token   = Tokens.String;
			}
		}

		/// <summary>
		/// Expects startIndex just past an opening quote and returns everything up to the next
		/// quote, spaces included, then moves past that quote.
		/// </summary>
		private static string GetString(string text, ref int startIndex)
		{
			int nextIndex = text.IndexOf("\"", startIndex);
			if(nextIndex == -1)
			{
				throw new Exception("String expression not terminated.");
			}

			string result = text.Substring(startIndex, nextIndex - startIndex);
			startIndex = nextIndex + 1;
			return result;
		}

		/// <summary>
		/// Stops at the first character not in the whitelist and leaves startIndex there, so for
		/// cat) it returns cat with the index on the parenthesis.
		/// </summary>
		private static string GetUnquotedString(string text, ref int startIndex)
		{
			int nextIndex;
			string whitelist = "*";				
			whitelist += "abcdefghijklmnopqrstuvwxyz";
			whitelist += "öäåÖÄÅ";
			whitelist += "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
			whitelist += "ÖÄÅ";
			whitelist += "0123456789";
			whitelist += "-";	
			for(nextIndex = startIndex; nextIndex < text.Length; nextIndex++)
			{				
				if(whitelist.IndexOf(text[nextIndex]) == -1)
				{
					break;
				}
			}

			string result = text.Substring(startIndex, nextIndex - startIndex);
			startIndex = nextIndex;
			return result;
		}

		/// <summary>
		/// Keywords are matched case-insensitively as words of their own, followed by a space, a
		/// parenthesis, a quote or the end. Any other text gives None without moving index, so the
		/// caller reads a term from that spot.
		/// </summary>
		private static Tokens GetToken(string text, ref int index)
		{
			char c = text[index];
			switch(c)
			{
				case '(':
					index++;
					return Tokens.LeftParenthesis;
				case ')':
					index++;
					return Tokens.RightParenthesis;
				case '"':
					index++;
					return Tokens.DoubleQuote;
				case ' ':
					index++;
					return Tokens.Space;
			}
			string r = text.Substring(index).ToUpper() + " ";
			if(r.StartsWith("NOT") && " ()\"".IndexOf(r[3]) != -1)
			{
				index = index + 3;
				return Tokens.Not;
			}
			if(r.StartsWith("AND") && " ()\"".IndexOf(r[3]) != -1)
			{
				index = index + 3;
				return Tokens.And;
			}
			if(r.StartsWith("OR") && " ()\"".IndexOf(r[2]) != -1)
			{
				index = index + 2;
				return Tokens.Or;
			}
			return Tokens.None;
		}

		/// <summary>
		/// Each inner call consumes part of the text and returns a tree, and the loop passes that
		/// tree back in as the left operand until the text is used up.
		/// </summary>
		public static Expression Parse(string text)
		{		
			int index = 0;
			Expression ret = Parse(text, ref index, null, false);
			while(text.Length != index)
				ret = Parse(text, ref index, ret, false);
			return ret;
		}

		/// <summary>
		/// lvalue is the tree built so far. With bReturn true, a term is returned at once, so NOT
		/// and AND take only the next single term, while OR parses everything after it. For a AND
		/// b, the term a is read first and AND then builds And(a, b), reading b under bReturn.
		/// </summary>
		private static Expression Parse(string text, ref int index, Expression lvalue, bool bReturn)
		{
			if(text.Length == index)
			{
				return lvalue;
			}
			switch(GetToken(text, ref index))
			{
				case Tokens.LeftParenthesis:
					if(lvalue != null)
					{
						throw new Exception("Misplaced parenthesis operator");
					}
					return Parse(text, ref index, null, false);
				// Closes a group and hands back what was built inside it.
				case Tokens.RightParenthesis:
					return lvalue;
				case Tokens.DoubleQuote:
					if(lvalue != null)
					{
						throw new Exception("Misplaced string expression");
					}
					Expression quoted = new Expression(GetString(text, ref index));
					if(bReturn)
					{
						return quoted;
					}					
					return Parse(text, ref index, quoted, false);
				case Tokens.None:
					if(lvalue != null)
					{
						throw new Exception("Misplaced string expression");
					}				
					Expression unquoted = new Expression(GetUnquotedString(text, ref index));
					if(bReturn)
					{
						return unquoted;
					}					
					return Parse(text, ref index, unquoted, false);
				case Tokens.Not:
					if(lvalue != null)
					{
						throw new Exception("Misplaced NOT operator");
					}			
					return new Expression(Tokens.Not, Parse(text, ref index, null, true));
				case Tokens.Or:
					return new Expression(Tokens.Or, lvalue, Parse(text, ref index, null, false));
				case Tokens.And:
					return new Expression(Tokens.And, lvalue, Parse(text, ref index, null, true));
				case Tokens.Space:
					return Parse(text, ref index, lvalue, bReturn);
                default:
					throw new Exception("Invalid expression");
			}
		}

		public static string BuildWhereClause(Expression expr)
		{		
			switch(expr.Token)
			{
				case Tokens.String:
					string search_term = expr.Value;					
					// Wildcards are added only when neither end has one: cat becomes %cat%, while
					// cat* becomes cat% and so matches only at the start.
					if(!search_term.StartsWith("*") && !search_term.EndsWith("*"))
					{
						if (!search_term.StartsWith("*"))
							search_term = "*" + search_term;
						if (!search_term.EndsWith("*"))
							search_term += "*";
					}
					search_term = search_term.Replace("*", "%");
					// Doubles single quotes so a quote in the term stays inside the string
					// literal.
					search_term = search_term.Replace("'", "''");
					// Joins the three text fields with spaces so one Like test searches all of
					// them.
					return "((Infolets.Title & ' ' & Infolets.ShortText & ' ' & Infolets.FullText) Like '" + search_term + "')" ;
				case Tokens.And:
					return "(" + BuildWhereClause(expr.Left) + " AND " + BuildWhereClause(expr.Right) + ")";
				case Tokens.Or:
					return "(" + BuildWhereClause(expr.Left) + " OR " + BuildWhereClause(expr.Right) + ")";
				case Tokens.Not:
					return "(NOT " + BuildWhereClause(expr.Left) + ")";
                default:
					throw new Exception("Unknown token " + expr.Token);
			}
		}
	}
}
