/*
 * Defines user and role entities for Entity Framework Core, a small tree model of filter
 * conditions, two ways to build that tree, and a few shared enums. SimpleCondition leaves hold a
 * field, an operator and a value, and CompositeCondition nodes join an ordered list of children
 * with And or Or. Text enters through FromString: ConditionLexer hands out one token per call, and
 * ConditionParser reads them by recursive descent with one token of lookahead, so And binds
 * tighter than Or. Lambdas enter through FromLambda, where LambdaToConditionConverter walks the
 * expression tree one node at a time. SimpleCondition.ToString writes bracketed fields, operator
 * symbols and quoted strings, which are the forms the lexer recognises.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using solreVex.Shared.Conditions.Parser;
using solreVex.Shared.Utils;

namespace solreVex.Shared.Entities
{
    /// <summary>
    /// A user row keyed by Id, with Name unique across all users, and linked to exactly one role
    /// through RoleId.
    /// </summary>
    [PrimaryKey("Id")]
    [Index(nameof(Name), IsUnique = true)]
    public class User : INamedEntity
    {
        [Required] public int Id { get; set; }
        /// <summary>
        /// RoleId holds the key value in the row; Role is the navigation that EF Core resolves
        /// through that column.
        /// </summary>
        [ForeignKey(nameof(RoleId))]
        public UserRole Role { get; set; }
        [Required]
        public int RoleId { get; set; }
        [Required, MaxLength(64), MinLength(1)] public string Name { get; set; } = "";
        /// <summary>
        /// Holds a hash of up to 512 characters; validation rejects an empty string through
        /// MinLength(1).
        /// </summary>
        [Required, MaxLength(512), MinLength(1)] public string PasswordHash { get; set; } = "";
    }

    /// <summary>
    /// A role row keyed by Id, with a unique Name and a list of claim strings.
    /// </summary>
    [PrimaryKey("Id")]
    [Index(nameof(Name), IsUnique = true)]
    public class UserRole : INamedEntity, IComparable<UserRole>
    {
        [Required] public int Id { get; set; }
        /// <summary>
        /// Orders roles by Name with an ordinal comparison, so "Admin" sorts before "admin" because
        /// uppercase letters have lower code points. A null role sorts before any role, since a
        /// non-null role compares greater.
        /// </summary>
        public int CompareTo(UserRole other)
        {
            if (ReferenceEquals(this, other)) return 0;
            if (ReferenceEquals(null, other)) return 1;
            return string.Compare(Name, other.Name, StringComparison.Ordinal);
        }
        [Required, MaxLength(64), MinLength(1)] public string Name { get; set; } = "";
        /// <summary>
        /// Required only rejects a null array here, so an empty claims array still passes
        /// validation.
        /// </summary>
        [Required] public string[] Claims { get; set; } = [];                         
    }
}
namespace solreVex.Shared.Conditions
{
    /// <summary>
    /// An ordered list of child conditions joined by a single combinator. It can be enumerated and
    /// indexed, and its equality depends on the order of the children.
    /// </summary>
    public class CompositeCondition : Condition, IEnumerable<Condition>, IEquatable<CompositeCondition>
    {
        public CombinatorOperator Combinator { get; }

        public IEnumerable<Condition> Conditions => _conditions;

        /// <summary>
        /// The constructors copy the given sequence into this list, so later changes to the
        /// caller's collection do not reach the condition.
        /// </summary>
        private readonly List<Condition> _conditions = [];

        /// <summary>
        /// A null sequence leaves the condition with no children.
        /// </summary>
        public CompositeCondition(CombinatorOperator combinator, IEnumerable<Condition>? conditions = null)
        {
            Combinator = combinator;
            if (conditions != null)
                _conditions.AddRange(conditions);
        }

        public CompositeCondition(CombinatorOperator combinator, params Condition[] conditions)
        {
            Combinator = combinator;
            _conditions.AddRange(conditions);
        }

        /// <summary>
        /// Empty And and Or builders, which are filled later through AddCondition.
        /// </summary>
        public static CompositeCondition And() =>
            new(CombinatorOperator.And);

        public static CompositeCondition Or() =>
            new(CombinatorOperator.Or);

        /// <summary>
        /// If left is already an And composite, the others are appended to it in place and that
        /// same object is returned. Otherwise left is wrapped in a new And. Example: And(a, b)
        /// gives (a And b), and And(thatResult, c) mutates it into (a And b And c) rather than
        /// nesting. An Or composite passed as left is wrapped, not merged.
        /// </summary>
        public static CompositeCondition And(Condition left, params Condition[] others)
        {
            var and = left as CompositeCondition;

            if (and == null ||
                and.Combinator != CombinatorOperator.And)
            {
                and = And();
                and.AddCondition(left);
            }

            foreach (var cond in others)
                and.AddCondition(cond);

            return and;
        }

        /// <summary>
        /// Mirror of And: an Or composite passed as left is extended in place, and anything else is
        /// wrapped in a new Or.
        /// </summary>
        public static CompositeCondition Or(Condition left, params Condition[] others)
        {
            var or = left as CompositeCondition;

            if (or == null || or.Combinator != CombinatorOperator.Or)
            {
                or = Or();
                or.AddCondition(left);
            }

            foreach (var cond in others)
                or.AddCondition(cond);

            return or;
        }

        /// <summary>
        /// Returns this, so calls can be chained, as the static And and Or builders do.
        /// </summary>
        public CompositeCondition AddCondition(Condition condition)
        {
            _conditions.Add(condition);
            return this;
        }

        /// <summary>
        /// List.Remove matches by the overridden Equals, so this removes the first child that is
        /// equal by content, not by reference. It does nothing when no child matches.
        /// </summary>
        public CompositeCondition RemoveCondition(Condition condition)
        {
            _conditions.Remove(condition);
            return this;
        }

        /// <summary>
        /// Example: children [A] = 1 and [B] &gt; 2 under And print as "([A] = 1 And [B] &gt; 2)".
        /// An empty composite prints "()". The And/Or words are read back by the parser, which
        /// ignores case.
        /// </summary>
        public override string ToString() =>
            "(" + string.Join($" {Combinator} ", _conditions.Select(c => c.ToString())) + ")";

        public IEnumerator<Condition> GetEnumerator() =>
            _conditions.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// Throws ArgumentOutOfRangeException for an index outside 0 to Count - 1.
        /// </summary>
        public Condition this[int i] => _conditions[i];

        /// <summary>
        /// Compares the children pair by pair in order, so (a And b) is not equal to (b And a).
        /// Each pair uses the virtual Equals, so nested composites and leaves compare recursively
        /// by content.
        /// </summary>
        public bool Equals(CompositeCondition other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;
            if (Combinator != other.Combinator) return false;
            if (_conditions.Count != other._conditions.Count) return false;

            for (var i = 0; i < _conditions.Count; i++)
            {
                var thisCond = _conditions[i];
                var otherCond = other._conditions[i];

                if (!thisCond.Equals(otherCond))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Requires the exact same runtime type before comparing content.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;

            return Equals((CompositeCondition)obj);
        }

        // GetHashCode based on contents
        public override int GetHashCode()
        {
            // Mixes in the combinator and then each child's hash in order, matching the
            // order-sensitive Equals, so equal trees produce equal hashes. The hash changes
            // whenever children are added or removed, so a composite must not be modified while it
            // serves as a key in a hash set or dictionary.
            var hash = new HashCode();
            hash.Add((int)Combinator);
            foreach (var condition in _conditions)
                hash.Add(condition);
            return hash.ToHashCode();
        }
    }

    public enum CombinatorOperator
    {
        And,
        Or
    }
}

namespace solreVex.Shared.Conditions
{
    /// <summary>
    /// Base of the condition tree. Each subclass must supply its own text form.
    /// </summary>
    public abstract class Condition
    {
        public abstract override string ToString();
    }

    public static class ConditionExtensions
    {
        /// <summary>
        /// Searches the tree depth-first for a leaf whose Field matches exactly, including case:
        /// "Name" does not match "name". Any condition type other than simple or composite counts
        /// as no match.
        /// </summary>
        public static bool HasConditionForField(this Condition condition, string field) =>
            condition switch
            {
                SimpleCondition sc => sc.Field.Equals(field, StringComparison.InvariantCulture),
                CompositeCondition comp => comp.Any(i => i.HasConditionForField(field)),
                _ => false
            };

        /// <summary>
        /// True when no child at any depth is something other than a composite. An empty composite,
        /// or one holding only empty composites such as (()), is empty; a single leaf anywhere
        /// makes it false.
        /// </summary>
        public static bool IsEmpty(this CompositeCondition condition)
        {
            foreach (var c in condition.Conditions)
            {
                if (c is not CompositeCondition comp)
                    return false;
                if (!comp.IsEmpty())
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Parses the whole string. It throws when the text after a complete expression is not the
        /// end of the input.
        /// </summary>
        public static Condition FromString(this string input)
        {
            var parser = new ConditionParser(input);

            return parser.ParseExpression();
        }

        public static Condition FromLambda<TModel>(Expression<Func<TModel, bool>> lambda)
        {
            // Passes the whole lambda rather than its body, so Convert's Lambda case enforces the
            // single-parameter rule first.
            Expression expressionBody = lambda;

            var converter = new LambdaToConditionConverter();

            return converter.Convert(expressionBody);
        }
    }

    /// <summary>
    /// Turns a one-parameter predicate lambda into a condition tree by recursing over the
    /// expression nodes. Comparisons become leaves, and &amp;&amp; and || become two-child
    /// composites.
    /// </summary>
    internal sealed class LambdaToConditionConverter
    {
        public Condition Convert(Expression expression) =>
            expression.NodeType switch
            {
                ExpressionType.Lambda => ConvertLambda((LambdaExpression)expression),
                ExpressionType.Equal
                    or ExpressionType.GreaterThan
                    or ExpressionType.GreaterThanOrEqual
                    or ExpressionType.LessThan
                    or ExpressionType.LessThanOrEqual
                    or ExpressionType.NotEqual => ConvertBinary((BinaryExpression)expression),
                ExpressionType.And
                    or ExpressionType.AndAlso => ConvertLogical((BinaryExpression)expression),
                ExpressionType.OrElse => ConvertLogical((BinaryExpression)expression),
                ExpressionType.Constant => ConvertConstant((ConstantExpression)expression),
                ExpressionType.MemberAccess => ConvertMemberAccess((MemberExpression)expression),
                // funny enough the on-the-fly upcasting of "C# implicit casting" that one may
                // witness while bugfixing can lead to the expression being wrapped in some sort of unary
                // Convert/TypeAs expression. To prevent this we simply ignore the cast and get to proprietary conditions
                ExpressionType.Convert or ExpressionType.ConvertChecked or ExpressionType.TypeAs => ConvertUpcasting(
                    (UnaryExpression)expression),
                _ =>
                    throw new NotSupportedException($"Expression of type {expression.NodeType} is not supported"),
            };

        /// <summary>
        /// Example: x =&gt; x.Age == 5L compiles to Equal(Convert(x.Age), 5L). Unwrapping the
        /// Convert leaves the member Age on the left side.
        /// </summary>
        Condition ConvertUpcasting(UnaryExpression expression) => Convert(expression.Operand);

        /// <summary>
        /// Only the Value of this leaf is used when it appears on the right of a comparison. A bare
        /// constant body such as x =&gt; true yields a leaf holding true.
        /// </summary>
        Condition ConvertConstant(ConstantExpression expression) =>
            new SimpleCondition(
                "ConstantExpression",
                SimpleConditionOperator.Equals,
                expression.Value);

        /// <summary>
        /// A parameter member carries its name, and true when it is a bare boolean; a member of a
        /// captured variable is evaluated to its value. ConvertBinary takes the Field from the left side, so
        /// comparisons must put the member on the left: x =&gt; x.Age &gt; 3 works, x =&gt; 3 &lt;
        /// x.Age takes the constant's field name.
        /// </summary>
        Condition ConvertMemberAccess(MemberExpression expression) =>
            IsParameterMember(expression)
                ? new SimpleCondition(
                    expression.Member.Name,
                    SimpleConditionOperator.Equals,
                    expression.Type == typeof(bool) ? (object?)true : null)
                : new SimpleCondition(
                    "ConstantExpression",
                    SimpleConditionOperator.Equals,
                    Expression.Lambda(expression).Compile().DynamicInvoke());

        /// <summary>
        /// Follows the member chain down to its root. x.Address.City ends at the parameter x, so it
        /// counts as a parameter member and only the last name, City, is used. A captured variable
        /// such as closure.limit ends at a constant, so it is evaluated instead.
        /// </summary>
        static bool IsParameterMember(MemberExpression expression)
        {
            Expression? e = expression.Expression;
            while (e is MemberExpression m)
                e = m.Expression;
            return e is ParameterExpression;
        }

        /// <summary>
        /// Every &amp;&amp; or || becomes a new two-child composite, with no flattening. Because C#
        /// groups a &amp;&amp; b &amp;&amp; c as (a &amp;&amp; b) &amp;&amp; c, the result is
        /// And(And(a, b), c).
        /// </summary>
        Condition ConvertLogical(BinaryExpression expression) =>
            expression.NodeType switch
            {
                ExpressionType.AndAlso =>
                    new CompositeCondition(
                        CombinatorOperator.And,
                        Convert(expression.Left),
                        Convert(expression.Right)),
                ExpressionType.OrElse =>
                    new CompositeCondition(
                        CombinatorOperator.Or,
                        Convert(expression.Left),
                        Convert(expression.Right)),
                _ =>
                    throw new ArgumentException(expression.ToString(), nameof(expression)),
            };

        /// <summary>
        /// Both sides are converted to leaves. The result takes the Field from the left, the Value
        /// from the right and the operator from the node type. Example: x =&gt; x.Age &gt; 3 gives
        /// left (Age, =, null) and right (ConstantExpression, =, 3), which combine into (Age, &gt;,
        /// 3). A captured variable on the right is compiled and read at conversion time, so later
        /// changes to it are not seen.
        /// </summary>
        SimpleCondition ConvertBinary(BinaryExpression node)
        {
            var left = Convert(node.Left);
            var right = Convert(node.Right);
            var @operator = GetOperator(node.NodeType);

            if (left is not SimpleCondition leftSimple)
                throw new ArgumentException($"Unexpected node type for left expression: {node.Left}", nameof(node));

            if (right is not SimpleCondition rightSimple)
                throw new ArgumentException($"Unexpected node type for right expression: {node.Right}", nameof(node));

            return new SimpleCondition(leftSimple.Field, @operator, rightSimple.Value);
        }

        /// <summary>
        /// Accepts exactly one parameter and continues with the body.
        /// </summary>
        Condition ConvertLambda(LambdaExpression node)
        {
            if (node.Parameters.Count != 1)
            {
                throw new NotSupportedException(
                    $"Unexpected parameter count ({node.Parameters.Count}) in the expression '{node}'. Expected 1 parameter.");
            }

            return Convert(node.Body);
        }

        /// <summary>
        /// Maps only the six comparison node types. Expression trees have no LIKE node, so Like can
        /// only come from text or the factory methods.
        /// </summary>
        SimpleConditionOperator GetOperator(ExpressionType expressionType) =>
            expressionType switch
            {
                ExpressionType.Equal => SimpleConditionOperator.Equals,
                ExpressionType.NotEqual => SimpleConditionOperator.NotEquals,
                ExpressionType.GreaterThan => SimpleConditionOperator.GreaterThan,
                ExpressionType.GreaterThanOrEqual => SimpleConditionOperator.GreaterEqualsThan,
                ExpressionType.LessThan => SimpleConditionOperator.LessThan,
                ExpressionType.LessThanOrEqual => SimpleConditionOperator.LessEqualsThan,
                _ => throw new ArgumentException(expressionType.ToString(), nameof(expressionType)),
            };
    }

    /// <summary>
    /// A mutable leaf that holds the field name, the comparison operator and the value, which may
    /// be null.
    /// </summary>
    public class SimpleCondition : Condition, IEquatable<SimpleCondition>
    {
        public string Field { get; set; }
        public SimpleConditionOperator Operator { get; set; }
        public object? Value { get; set; }

        public SimpleCondition(string field, SimpleConditionOperator operatorType, object? value)
        {
            Field = field;
            Operator = operatorType;
            Value = value;
        }

        /// <summary>
        /// Factory shortcuts for building leaves. This static Equals takes a field and a value and
        /// builds a condition; it does not compare anything.
        /// </summary>
        public static SimpleCondition Equals(string field, object value) =>
            new(field, SimpleConditionOperator.Equals, value);

        public static SimpleCondition GreaterThen(string field, object value) =>
            new(field, SimpleConditionOperator.GreaterThan, value);

        public static SimpleCondition GreaterEqualsThen(string field, object value) =>
            new(field, SimpleConditionOperator.GreaterEqualsThan, value);

        public static SimpleCondition LessThen(string field, object value) =>
            new(field, SimpleConditionOperator.LessThan, value);

        public static SimpleCondition LessEqualsThen(string field, object value) =>
            new(field, SimpleConditionOperator.LessEqualsThan, value);

        public static SimpleCondition Like(string field, object value) =>
            new(field, SimpleConditionOperator.Like, value);

        /// <summary>
        /// Example: field Name, operator Equals and value it's print as "[Name] = 'it''s'". A
        /// double 1.5 prints as "1.5" whatever the current culture. An operator outside the enum
        /// throws.
        /// </summary>
        public override string ToString()
        {
            var opString = Operator switch
            {
                SimpleConditionOperator.Equals => "=",
                SimpleConditionOperator.NotEquals => "!=",
                SimpleConditionOperator.GreaterThan => ">",
                SimpleConditionOperator.GreaterEqualsThan => ">=",
                SimpleConditionOperator.LessThan => "<",
                SimpleConditionOperator.LessEqualsThan => "<=",
                SimpleConditionOperator.Like => "LIKE",
                _ => throw new ArgumentOutOfRangeException(),
            };

            string valueString;
            // Strings are quoted with '' escaping so the parser reads them back; other values are
            // written with the invariant culture.
            if (Value == null)
                valueString = "NULL";
            else if (Value is string str)
                valueString = $"'{str.Replace("'", "''")}'"; // escape single quotes
            else
                valueString = (Value is IFormattable formattable
                    ? formattable.ToString(null, CultureInfo.InvariantCulture)
                    : Value.ToString()) ?? "NULL";

            // Wraps the field in brackets, which is the form the lexer reads as a BracketField
            // token.
            return $"[{Field}] {opString} {valueString}";
        }

        public bool Equals(SimpleCondition other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;
            // Equals(Value, other.Value) resolves to object.Equals(object, object), because the
            // factory Equals(string, object) does not accept an object as its first argument. It
            // treats two nulls as equal and compares boxed values by their own Equals, so a boxed
            // int 5 equals another int 5 but not a long 5.
            return Field == other.Field && Operator == other.Operator && Equals(Value, other.Value);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((SimpleCondition)obj);
        }

        /// <summary>
        /// Uses the same three members as Equals, so equal leaves hash alike.
        /// </summary>
        public override int GetHashCode() => HashCode.Combine(Field, (int)Operator, Value);
    }

    /// <summary>
    /// The Display names are labels. Like is shown as "Like", while ToString and the parsers use
    /// "LIKE".
    /// </summary>
    public enum SimpleConditionOperator
    {
        [Display(Name = "=")] Equals,
        [Display(Name = "!=")] NotEquals,
        [Display(Name = ">")] GreaterThan,
        [Display(Name = ">=")] GreaterEqualsThan,
        [Display(Name = "<")] LessThan,
        [Display(Name = "<=")] LessEqualsThan,
        [Display(Name = "Like")] Like,
    }

    public static class SimpleConditionOperatorUtils
    {
        /// <summary>
        /// Exact, case-sensitive match against the operator symbols, so "like" throws here. The
        /// parser's own ParseOperator upper-cases its input first.
        /// </summary>
        public static SimpleConditionOperator Parse(string input) =>
            input switch
            {
                "=" => SimpleConditionOperator.Equals,
                "!=" => SimpleConditionOperator.NotEquals,
                ">" => SimpleConditionOperator.GreaterThan,
                ">=" => SimpleConditionOperator.GreaterEqualsThan,
                "<" => SimpleConditionOperator.LessThan,
                "<=" => SimpleConditionOperator.LessEqualsThan,
                "LIKE" => SimpleConditionOperator.Like,
                _ => throw new ArgumentOutOfRangeException(nameof(input), input, null),
            };

        public static string GetDisplayName(this SimpleConditionOperator op) =>
            EnumUtils.GetDisplayName<SimpleConditionOperator>(op);
    }
}

namespace solreVex.Shared.Conditions.Parser
{
    /// <summary>
    /// One lexer token: its kind and its text. String tokens carry the text without the surrounding
    /// quotes.
    /// </summary>
    internal record Token(TokenType Type, string Text);

    /// <summary>
    /// Reads the input in a single forward pass, using _index as the cursor. Peek and Next return
    /// '\0' past the end, and that value serves as the end marker, so a NUL character inside the
    /// input also ends the token stream.
    /// </summary>
    internal sealed class ConditionLexer
    {
        private readonly string _input;
        private int _index;

        public ConditionLexer(string input)
        {
            _input = input;
            _index = 0;
        }

        char Peek() => _index >= _input.Length ? '\0' : _input[_index];

        char Next() => _index >= _input.Length ? '\0' : _input[_index++];

        void SkipWhitespace()
        {
            while (char.IsWhiteSpace(Peek()))
                Next();
        }

        /// <summary>
        /// Returns one token per call, chosen by the first non-whitespace character.
        /// </summary>
        public Token NextToken()
        {
            // while skipping is performed over discarded tokens, we need to perform the skip itself here as it is used by the parser
            SkipWhitespace();

            var c = Peek();

            switch (c)
            {
                case '\0':
                    return new Token(TokenType.End, "");

                case '(':
                    Next();

                    return new Token(TokenType.LParen, "(");

                case ')':
                    Next();

                    return new Token(TokenType.RParen, ")");

                // The token text keeps both brackets, for example "[Name]". An unclosed bracket
                // reads to the end of the input without a closing ']', and ParseFieldToken then
                // rejects it.
                case '[':
                {
                    // read everything until closing ]
                    var bracket = new System.Text.StringBuilder();
                    bracket.Append(Next()); // [
                    while (Peek() != '\0' && Peek() != ']')
                        bracket.Append(Next());
                    if (Peek() == ']')
                        bracket.Append(Next()); // ]

                    return new Token(TokenType.BracketField, bracket.ToString());
                }

                // Example: the input 'it''s' yields the text it's. An unterminated string returns
                // what was read up to the end of the input.
                case '\'':
                {
                    Next(); // skip opening '

                    var sb = new System.Text.StringBuilder();

                    while (true)
                    {
                        if (Peek() == '\0') // end of input, unterminated string
                            break;

                        if (Peek() == '\'') // possible end of string
                        {
                            Next(); // consume the '
                            if (Peek() == '\'') // two '' means an escaped single quote
                            {
                                sb.Append('\'');
                                Next(); // consume the second '
                                                    
                                continue;
                            }
                            
                            break; // single ' ends the string
                        }

                        // A backslash is kept together with the character after it, so \' does not
                        // end the string. Example: 'a\'b' yields the text a\'b.
                        if (Peek() == '\\')
                        {
                            Next(); // consume the \

                            if (Peek() != '\0')
                            {
                                sb.Append('\\');
                                sb.Append(Next());
                                
                                continue;
                            }
                        }

                        sb.Append(Next());
                    }

                    return new Token(TokenType.String, sb.ToString());
                }

                default:
                    // An identifier starts with a letter and continues over letters, digits and
                    // underscores. Keywords such as AND, OR, LIKE, NULL, IS and NOT arrive as
                    // Ident tokens and are recognised by the parser.
                    if (char.IsLetter(c))
                    {
                        var sb = new System.Text.StringBuilder();
                        while (char.IsLetterOrDigit(Peek()) || Peek() == '_')
                            sb.Append(Next());

                        return new Token(TokenType.Ident, sb.ToString());
                    }

                    // Collects an optional leading minus and then digits and dots, for example -12
                    // or 3.5. Whether the text is a valid number is decided later, in
                    // ParseValueToken.
                    if (char.IsDigit(c) || c == '-')
                    {
                        var sb = new System.Text.StringBuilder();

                        if (Peek() == '-')
                            sb.Append(Next());

                        while (char.IsDigit(Peek()) || Peek() == '.')
                            sb.Append(Next());

                        return new Token(TokenType.Number, sb.ToString());
                    }

                    // Reads one-character or two-character operators: <, <=, >, >=, =, ! and !=.
                    // "==" comes out as two separate "=" tokens.
                    if (c == '<' || c == '>' || c == '=' || c == '!')
                    {
                        var sb = new System.Text.StringBuilder();
                        sb.Append(Next());

                        if ((sb[0] == '<' || sb[0] == '>' || sb[0] == '!') && Peek() == '=')
                            sb.Append(Next());

                        if (sb.ToString() == "!" && Peek() == '=')
                            sb.Append(Next());

                        return new Token(TokenType.Operand, sb.ToString());
                    }

                    // invalid char - simply ignore and consume it (might result in exceptions later)
                    Next();

                    // read next token instead
                    return NextToken();
            }
        }
    }

    /// <summary>
    /// Holds one lookahead token in _current. The constructor primes it, and each Parse method
    /// consumes what it recognises and leaves _current on the next token. Grammar: expression =
    /// and-group {OR and-group}; and-group = primary {AND primary}; primary = '(' expression ')' or
    /// [field] operator value.
    /// </summary>
    public sealed class ConditionParser
    {
        private readonly ConditionLexer _lexer;
        private Token _current;

        public ConditionParser(string input)
        {
            _lexer = new ConditionLexer(input);
            _current = _lexer.NextToken();
        }

        void ConsumeNextToken() => _current = _lexer.NextToken();

        /// <summary>
        /// True when the current token has type t and, if texts are given, its text matches one of
        /// them ignoring case, so "or", "OR" and "Or" all match.
        /// </summary>
        bool Is(TokenType t, params string[] texts) =>
            _current.Type == t && (texts.Length == 0 ||
                                   texts.Any(p => string.Equals(_current.Text, p,
                                                     StringComparison.OrdinalIgnoreCase)));

        /// <summary>
        /// Parses one full expression and then requires the End token, so trailing input such as a
        /// second condition without AND or OR throws.
        /// </summary>
        public Condition ParseExpression()
        {
            var result = ParseOrGroup();
            if (_current.Type != TokenType.End)
                throw new Exception($"Expected AND, OR or end of expression. Got {_current.Type} ({_current.Text})");

            return result;
        }

        /// <summary>
        /// Collects the operands into a flat list, so a OR b OR c gives one composite with three
        /// children. A single operand is returned without wrapping.
        /// </summary>
        Condition ParseOrGroup()
        {
            var left = ParseAndGroup();

            var operands = new List<Condition> { left };
            while (Is(TokenType.Ident, "Or"))
            {
                ConsumeNextToken(); // skip "Or"
                var right = ParseAndGroup();
                operands.Add(right);
            }

            return operands.Count == 1
                ? left
                : new CompositeCondition(CombinatorOperator.Or, operands);
        }

        /// <summary>
        /// Parsed below Or, so a OR b AND c gives Or(a, And(b, c)).
        /// </summary>
        Condition ParseAndGroup()
        {
            var left = ParsePrimary();

            var operands = new List<Condition> { left };
            while (Is(TokenType.Ident, "And"))
            {
                ConsumeNextToken(); // skip "And"
                var right = ParsePrimary();
                operands.Add(right);
            }

            return operands.Count == 1
                ? left
                : new CompositeCondition(CombinatorOperator.And, operands);
        }

        /// <summary>
        /// A parenthesised group restarts at the Or level. The closing parenthesis is consumed only
        /// when it is present.
        /// </summary>
        Condition ParsePrimary()
        {
            if (Is(TokenType.LParen))
            {
                ConsumeNextToken(); // (
                var inside = ParseOrGroup();
                if (Is(TokenType.RParen))
                    ConsumeNextToken(); // )

                return inside;
            }

            return ParseCondition();
        }

        /// <summary>
        /// A leaf must appear in the order field, operator, value, for example [Age] &gt;= 18.
        /// </summary>
        SimpleCondition ParseCondition()
        {
            // Field token
            var field = ParseFieldToken();

            // Operand token
            var op = ParseOperandToken();

            // Value token
            var value = ParseValueToken();

            return new SimpleCondition(field, op, value);
        }

        /// <summary>
        /// Strips the outer brackets: "[Name]" gives Name. Text such as "[a[b]" is rejected because
        /// of the inner bracket.
        /// </summary>
        string ParseFieldToken()
        {
            if (!Is(TokenType.BracketField))
                throw new Exception("Expected field in brackets");

            if (!_current.Text.StartsWith('[') || !_current.Text.EndsWith(']'))
                throw new Exception("Expected field in brackets");

            var field = _current.Text.TrimStart('[').TrimEnd(']');
            if (field.Contains('[') || field.Contains(']'))
                throw new Exception("Invalid field brackets");

            ConsumeNextToken();

            return field;
        }

        /// <summary>
        /// LIKE must be followed by a string, which is left in place for ParseValueToken. IS gives
        /// Equals and IS NOT gives NotEquals, so [X] IS NOT NULL means not equal to null. NOT
        /// followed by any symbol token gives NotEquals. Anything else throws "No operator found".
        /// </summary>
        SimpleConditionOperator ParseOperandToken()
        {
            SimpleConditionOperator? op = null;

            // LIKE
            if (Is(TokenType.Ident, "LIKE"))
            {
                ConsumeNextToken();
                if (_current.Type != TokenType.String)
                    throw new Exception("Expected string after LIKE");
                
                return SimpleConditionOperator.Like;
            }

            // Basic operator
            if (Is(TokenType.Operand) || Is(TokenType.Ident, "=", "!="))
            {
                op = ParseOperator(_current.Text);
                ConsumeNextToken();
            }
            else if (Is(TokenType.Ident, "NOT"))
            {
                ConsumeNextToken();
                if (Is(TokenType.Operand))
                {
                    op = SimpleConditionOperator.NotEquals;
                    ConsumeNextToken(); // optional
                }
            }
            else if (Is(TokenType.Ident, "IS"))
            {
                op = SimpleConditionOperator.Equals;
                ConsumeNextToken(); // IS

                if (Is(TokenType.Ident, "NOT"))
                {
                    op = SimpleConditionOperator.NotEquals;
                    ConsumeNextToken(); // NOT
                }
            }

            if(!op.HasValue)
                throw new Exception("No operator found");
            
            return op.Value;
        }

        /// <summary>
        /// Accepts NULL, a string or a number. Any other token, including a bare identifier such as
        /// TRUE, throws.
        /// </summary>
        object? ParseValueToken()
        {
            object? value = null;
            if (Is(TokenType.Ident, "NULL"))
            {
                ConsumeNextToken();
                return null;
            }

            if (Is(TokenType.String))
            {
                value = _current.Text;
                ConsumeNextToken();
                return value;
            }

            if (Is(TokenType.Number))
            {
                // An integer that fits in an int is boxed as int, a larger one as long, and
                // anything else is tried as double. Example: "42" gives int 42, "3000000000" gives
                // long, and "3.5" gives double. With NumberStyles.Any, "3.0" parses as an integer
                // and gives int 3.
                if (long.TryParse(_current.Text, NumberStyles.Any, CultureInfo.InvariantCulture, out var number))
                {
                    value = number;
                    if (number is <= int.MaxValue and >= int.MinValue)
                        value = (int)number;
                }
                else if (double.TryParse(_current.Text, NumberStyles.Any, CultureInfo.InvariantCulture, out var real))
                {
                    value = real;
                }

                ConsumeNextToken();
                return value;
            }

            throw new Exception($"Unexpected token {_current.Type} ({_current.Text}) when parsing value");
        }


        /// <summary>
        /// Upper-cases the text before matching, so the match does not depend on case.
        /// </summary>
        static SimpleConditionOperator ParseOperator(string op) =>
            op.ToUpperInvariant() switch
            {
                "=" => SimpleConditionOperator.Equals,
                "!=" => SimpleConditionOperator.NotEquals,
                ">" => SimpleConditionOperator.GreaterThan,
                ">=" => SimpleConditionOperator.GreaterEqualsThan,
                "<" => SimpleConditionOperator.LessThan,
                "<=" => SimpleConditionOperator.LessEqualsThan,
                "LIKE" => SimpleConditionOperator.Like,
                _ => throw new ArgumentOutOfRangeException(nameof(op), op, null),
            };
    }

    /// <summary>
    /// Token kinds produced by ConditionLexer. End is returned once the input is exhausted.
    /// </summary>
    internal enum TokenType
    {
        LParen,
        RParen,
        Ident,
        BracketField, // [Field]
        String,
        Number,
        Operand,
        End
    }
}
namespace solreVex.Shared
{
    /// <summary>
    /// The explicit values 0 to 3 keep the numbers fixed when levels are stored or compared as
    /// integers.
    /// </summary>
    public enum ResultLevel
    {
        Success = 0,
        Warning = 1,
        Error = 2,
        Abort = 3
    }
}
namespace solreVex.Shared.Entities
{
    public enum ColumnFunction
    {
        [Display(Name = "Keine")] None,
        [Display(Name = "Drucker")] Printer,
        [Display(Name = "Drucklayout")] Layout,
        [Display(Name = "Druckdatum")] PrintTimestamp,
        [Display(Name = "Hopper")] Hopper,
        [Display(Name = "Fehler")] ErrorMessage,
        [Display(Name = "RFID-Transponder UID")] TransponderSerialNumber,
        [Display(Name = "Ausweisnummer")] BadgeNumber
    }

    /// <summary>
    /// SqLite is pinned to 0 and the later members count up from it, so inserting a member in the
    /// middle would change the stored numbers of every member after it.
    /// </summary>
    public enum DataProvider
    {
        [Display(Name = "SQLite")] SqLite = 0,
        [Display(Name = "Microsoft SQL Server")] MsSql,
        [Display(Name =  "AEOS")]AeosMsSql,
        [Display(Name = "CSV")] Csv,
        [Display(Name = "PostgreSQL")] PostgresSQL
    }
}
namespace solreVex.Shared.Entities
{
    /// <summary>
    /// Integer key shared by the entities, used as the primary key by User and UserRole.
    /// </summary>
    public interface IEntity
    {
        public int Id { get; set; }
    }

    /// <summary>
    /// Both timestamps are marked Required. Nothing in this code sets them.
    /// </summary>
    public interface IModifyTrackedEntity
    {
        [Required] public DateTime CreateDate { get; set; }
        [Required] public DateTime ModifyDate { get; set; }
    }

    /// <summary>
    /// A keyed entity that also carries a name. User and UserRole implement it and also make the
    /// name unique through an index.
    /// </summary>
    public interface INamedEntity : IEntity
    {
        public string Name { get; set; }
    }
}
