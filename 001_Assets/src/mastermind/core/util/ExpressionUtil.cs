/*
 * Parse wraps the token map in a lookup and hands it with the formula to a new recursive-descent
 * Parser, so names are resolved as they are read and the first unknown one throws. Precedence
 * follows the call chain: ParseSum handles + and -, ParseProduct handles *, / and %, ParseUnary
 * handles signs and ^, and ParsePrimary reads values. EvaluateDescription runs Parse per formula
 * and turns failures into '?' or the unchanged description.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace mastermind.core.util
{
	/// <summary>
	/// Evaluates the arithmetic formulae of skill and affix descriptions, such as
	/// "stat_value * 100" or "(base + {bonus}) / 2". Names are looked up in the token map (with or
	/// without braces); numbers, + - * / % ^, parentheses, unary minus and the functions min, max,
	/// abs, floor, ceil and round are understood. An unknown name is an error.
	/// </summary>
	public static class ExpressionUtil
	{
		public static double Parse<T>(string formula, IDictionary<string, T> tokens)
		{
			var parser = new Parser(formula ?? string.Empty, name =>
			{
				T value;
				if (tokens != null && tokens.TryGetValue(name, out value))
				{
					return Convert.ToDouble(value, CultureInfo.InvariantCulture);
				}

				throw new FormatException(string.Format("unknown token '{0}' in formula '{1}'", name, formula));
			});
			return parser.ParseAll();
		}

		/// <summary>
		/// Fills the description's {0}, {1} ... with the values of the matching formulae. Values are
		/// shown with at most one decimal. A formula that fails leaves its placeholder as "?".
		/// </summary>
		public static string EvaluateDescription<T>(string description, List<string> formulae, IDictionary<string, T> tokens)
		{
			if (string.IsNullOrEmpty(description) || formulae == null || formulae.Count == 0)
			{
				return description;
			}

			var values = new object[formulae.Count];
			for (int i = 0; i < formulae.Count; i++)
			{
				try
				{
					// '0.#' keeps at most one decimal: 12.34 shows as 12.3 and 7.0 as 7.
					values[i] = Parse(formulae[i], tokens).ToString("0.#", CultureInfo.InvariantCulture);
				}
				catch (Exception e)
				{
					Logger.Error("ExpressionUtil: could not evaluate formula '{0}': {1}", formulae[i], e.Message);
					values[i] = "?";
				}
			}

			try
			{
				// A placeholder with no value, such as {2} with two formulae, or a stray brace
				// makes string.Format throw, and the raw description is returned instead.
				return string.Format(description, values);
			}
			catch (FormatException)
			{
				return description;
			}
		}

		private class Parser
		{
			private readonly string _text;
			private readonly Func<string, double> _lookup;
			private int _pos;

			public Parser(string text, Func<string, double> lookup)
			{
				_text = text;
				_lookup = lookup;
			}

			/// <summary>
			/// The whole text must be used: in '2 3' the 2 parses and the leftover 3 throws with
			/// its position.
			/// </summary>
			public double ParseAll()
			{
				double value = ParseSum();
				SkipSpaces();
				if (_pos < _text.Length)
				{
					throw new FormatException(string.Format("unexpected '{0}' at {1} in '{2}'", _text[_pos], _pos, _text));
				}

				return value;
			}

			/// <summary>
			/// ParseSum and ParseProduct loop instead of recursing, so operators of one level group
			/// left: '10 - 4 - 3' is 3 and '8 / 4 * 2' is 4. Division or % by zero gives infinity
			/// or NaN without throwing.
			/// </summary>
			private double ParseSum()
			{
				double value = ParseProduct();
				while (true)
				{
					if (Accept('+'))
					{
						value += ParseProduct();
					}
					else if (Accept('-'))
					{
						value -= ParseProduct();
					}
					else
					{
						return value;
					}
				}
			}

			private double ParseProduct()
			{
				double value = ParseUnary();
				while (true)
				{
					if (Accept('*'))
					{
						value *= ParseUnary();
					}
					else if (Accept('/'))
					{
						value /= ParseUnary();
					}
					else if (Accept('%'))
					{
						value %= ParseUnary();
					}
					else
					{
						return value;
					}
				}
			}

			/// <summary>
			/// Signs are taken before ^, so '-2^2' is -4; ^ takes its right side from ParseUnary,
			/// so '2^3^2' is 2^9 = 512 and '2^-1' is 0.5.
			/// </summary>
			private double ParseUnary()
			{
				if (Accept('-'))
				{
					return -ParseUnary();
				}

				if (Accept('+'))
				{
					return ParseUnary();
				}

				double value = ParsePrimary();
				if (Accept('^'))
				{
					value = Math.Pow(value, ParseUnary());
				}

				return value;
			}

			/// <summary>
			/// Numbers are tried before names, so a name can't start with a digit or '.': in '2x'
			/// the 2 is read as a number and the leftover x throws in ParseAll.
			/// </summary>
			private double ParsePrimary()
			{
				SkipSpaces();
				if (Accept('('))
				{
					double inner = ParseSum();
					Expect(')');
					return inner;
				}

				if (Accept('{'))
				{
					string braced = ReadName();
					Expect('}');
					return _lookup(braced);
				}

				// Every digit and dot is taken, so '1.2.3' reaches double.Parse and throws, and in
				// 1e3 the number stops after the 1.
				if (_pos < _text.Length && (char.IsDigit(_text[_pos]) || _text[_pos] == '.'))
				{
					int start = _pos;
					while (_pos < _text.Length && (char.IsDigit(_text[_pos]) || _text[_pos] == '.'))
					{
						_pos++;
					}

					return double.Parse(_text.Substring(start, _pos - start), CultureInfo.InvariantCulture);
				}

				string name = ReadName();
				if (name.Length == 0)
				{
					throw new FormatException(string.Format("expected a value at {0} in '{1}'", _pos, _text));
				}

				if (Accept('('))
				{
					var args = new List<double>();
					if (!Accept(')'))
					{
						do
						{
							args.Add(ParseSum());
						} while (Accept(','));
						Expect(')');
					}

					return CallFunction(name, args);
				}

				return _lookup(name);
			}

			/// <summary>
			/// Names match in any case. Extra arguments are ignored; too few make args[i] throw,
			/// which EvaluateDescription turns into '?'.
			/// </summary>
			private static double CallFunction(string name, List<double> args)
			{
				switch (name.ToLowerInvariant())
				{
					case "min": return Math.Min(args[0], args[1]);
					case "max": return Math.Max(args[0], args[1]);
					case "abs": return Math.Abs(args[0]);
					case "floor": return Math.Floor(args[0]);
					case "ceil": return Math.Ceiling(args[0]);
					// Halves round away from zero: round(2.5) is 3 and round(1.25, 1) is 1.3.
					case "round": return Math.Round(args[0], args.Count > 1 ? (int)args[1] : 0, MidpointRounding.AwayFromZero);
					default: throw new FormatException(string.Format("unknown function '{0}'", name));
				}
			}

			private string ReadName()
			{
				SkipSpaces();
				int start = _pos;
				while (_pos < _text.Length && (char.IsLetterOrDigit(_text[_pos]) || _text[_pos] == '_' || _text[_pos] == '.'))
				{
					_pos++;
				}

				return _text.Substring(start, _pos - start);
			}

			private bool Accept(char c)
			{
				SkipSpaces();
				if (_pos < _text.Length && _text[_pos] == c)
				{
					_pos++;
					return true;
				}

				return false;
			}

			/// <summary>
			/// A missing ')' or '}' throws with the end position, e.g. '(1 + 2' fails at 6.
			/// </summary>
			private void Expect(char c)
			{
				if (!Accept(c))
				{
					throw new FormatException(string.Format("expected '{0}' at {1} in '{2}'", c, _pos, _text));
				}
			}

			private void SkipSpaces()
			{
				while (_pos < _text.Length && char.IsWhiteSpace(_text[_pos]))
				{
					_pos++;
				}
			}
		}
	}
}
