/*
 * Parses a macro script into a tree of NodeRoot blocks whose conditions and definitions are
 * RootExpression trees. ParseTask reads a named block with an optional condition, then BEGIN, a
 * body of nested blocks, variable assignments and universal-function lines, then END.
 * ParseExpression descends by recursive descent through the OR, AND, comparison, additive,
 * multiplicative and primary levels. Every variable seen is recorded with its line in _variables,
 * and assignments are registered in DataStore. Once the tree is built, StartParsing checks each
 * recorded variable against DataStore. Any syntax or undeclared-variable problem sets Sucess to
 * false and throws an exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UniversalFunctions.Functions.Macro.Scripter.Helpers;
using UniversalFunctions.Functions.Macro.Scripter.Model;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.Macro.Scripter.Control
{
    public class ScriptParser
    {
        #region Static Fields

        /// <summary>
        /// Word forms of the boolean operators, accepted alongside &amp;&amp; and ||. They are
        /// compared with == against the token value, so case matters.
        /// </summary>
        private const string BoolAnd = "AND";
        private const string BoolOr = "OR";

        #endregion

        #region Fields

        private readonly IFunctionActivationArguments _activationsArguments;
        private readonly Debugging _debugging;

        /// <summary>
        /// Stores all variables and their line position, when values are seen.
        /// </summary>
        private readonly Dictionary<string, int> _variables = new Dictionary<string, int>();

        /// <summary>
        /// One tokenizer is shared by every parse method, so the order of Peek and Next calls
        /// decides which token the next method sees.
        /// </summary>
        private readonly Tokenizer _tokenizer;

        #endregion

        #region Constructors

        /// <summary>
        /// Sucess starts true and is set to false only in Error and ValidateVariables, just before
        /// they throw.
        /// </summary>
        public ScriptParser(TextReader reader, IFunctionActivationArguments activationsArguments, Debugging debugging)
        {
            _activationsArguments = activationsArguments;
            _debugging = debugging;
            Sucess = true;
            _tokenizer = new Tokenizer(reader);
        }

        #endregion

        #region Public Properties

        public bool Sucess { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Log error information
        /// </summary>
        /// <param name="msg">Message to log.</param>
        private void Error(string msg)
        {
            Sucess = false;
            // The message is built as 'Line n : msg' from the tokenizer's current line. Sucess is
            // cleared before throwing, so code catching the exception can still read the failure.
            string exc = string.Format("Line {0} : {1}", _tokenizer.Line, msg);
            throw new Exception(exc);
        }

        /// <summary>
        /// The log info.
        /// </summary>
        /// <param name="msg">
        /// The msg.
        /// </param>
        private void Log(string msg)
        {
            _debugging.Log(msg);
        }

        /// <summary>
        /// Expect
        /// </summary>
        /// <param name="type">
        /// The type.
        /// </param>
        /// <param name="val">
        /// The val.
        /// </param>
        /// <returns>
        /// True or False depeding of if the next token is the one that is wanted.
        /// </returns>
        private bool Expect(Token.TokenType type, string val)
        {
            // Consumes the next token whatever it is. A mismatch in type or value goes to Error,
            // which throws, so parsing continues only past a successful match.
            Token t = _tokenizer.Next();

            if (t.Type != type || t.Value != val)
            {
                Error("Error: Expected " + val + " found " + t.Value);
                return false;
            }

            return true;
        }

        /// <summary>
        /// The remove end of line.
        /// </summary>
        private void RemoveEndOfLine()
        {
            // Only peeks, so a token that is not EndOfLine stays for the caller. An EndOfLine
            // token is consumed unless its value is ';', which is left in the stream.
            Token token = _tokenizer.Peek();
            if (token.Type == Token.TokenType.EndOfLine)
            {
                if (token.Value != ";")
                {
                    _tokenizer.Next();
                }
            }
        }

        #endregion

        public NodeRoot StartParsing()
        {
            // The outer NodeRoot with a null parent serves as the parent of the top-level block.
            // The returned node is that block, or null when the script starts at end of file.
            NodeRoot rootNode = ParseTask(new NodeRoot(null, _activationsArguments, _debugging));
            // Runs only after the whole tree is parsed, so a variable referenced above its
            // assignment is checked once all assignments have been registered in DataStore.
            ValidateVariables();

            return rootNode;
        }

        private void ValidateVariables()
        {
            // Looks up each recorded name in DataStore in upper case and throws on the first one
            // not found, reporting the line where that name was first seen.
            foreach (var variable in _variables.Where(variable => !DataStore.Contains(variable.Key.ToUpperInvariant())))
            {
                Sucess = false;
                string exc = string.Format("Error: Variable {0} on line {1} has not been declared", variable.Key, variable.Value);
                throw new Exception(exc);
            }
        }

        /// <summary>
        /// Parse the tasks.
        /// </summary>
        /// <returns>
        /// Root expression.
        /// </returns>
        /// <param name="parent"></param>
        private NodeRoot ParseTask(NodeRoot parent)
        {
            NodeRoot rootNode = new NodeRoot(parent, _activationsArguments, _debugging);
            Token t = _tokenizer.Peek();

            // Reaching end of file where a block name is expected returns null instead of raising
            // an error.
            if (t.Type == Token.TokenType.EndOfFile)
            {
                return null;
            }

            t = _tokenizer.Next();
            rootNode.Name = t.Value;
            rootNode.Line = t.Line;

            // A condition is read only when the name token is a ClassFunction that TokenizerHelper
            // says takes an expression. It is parsed right after the name, before BEGIN, and
            // stored as a definition named Condition.
            if (TokenizerHelper.ClassShouldHaveExpression(rootNode.Name) && t.Type == Token.TokenType.ClassFunction)
            {
                RootExpression conditionExpression = ParseExpression(rootNode, _tokenizer);

                rootNode.AddDefinition(new RootDefinition("Condition", conditionExpression, false, true, _tokenizer.Line));
            }

            if (!Expect(Token.TokenType.Keyword, "BEGIN"))
            {
                return null;
            }

            // The body runs until a Keyword token or a token with a null value. A ClassFunction
            // token recurses into ParseTask with this node as parent, and token types the switch
            // does not handle are consumed without effect.
            for (Token nextToken = _tokenizer.Peek(); nextToken.Value != null && nextToken.Type != Token.TokenType.Keyword;
                 nextToken = _tokenizer.Peek())
            {
                if (nextToken.Type == Token.TokenType.ClassFunction)
                {
                    rootNode.AddFunction(ParseTask(rootNode));
                }
                else
                {
                    nextToken = _tokenizer.Next();

                    Token tempToken;
                    RootExpression expression;
                    switch (nextToken.Type)
                    {
                        // For an assignment, the name is recorded for validation and '=' is
                        // required. The right-hand expression is stored on this node and also
                        // handed to AddDeclare, which keeps only the first definition of a name in
                        // DataStore.
                        case Token.TokenType.Variable:
                            tempToken = nextToken;
                            CheckVariable(nextToken);

                            if (!Expect(Token.TokenType.Keyword, "="))
                            {
                                return null;
                            }

                            expression = ParseExpression(rootNode, _tokenizer);
                            rootNode.AddDefinition(new RootDefinition(nextToken.Value, expression, false, false, nextToken.Line));
                            AddDeclare(tempToken, new RootDefinition(nextToken.Value, expression, true, false, nextToken.Line));
                            RemoveEndOfLine();
                            break;

                        case Token.TokenType.UniversalFunction:
                            // A universal-function line is kept as text with ';' appended, wrapped
                            // in a NodeRoot named UniversalFunction, and added to this block's
                            // functions.
                            NodeRoot universaleFunction = new NodeRoot(parent, _activationsArguments, _debugging)
                                {Name = "UniversalFunction", UniversalFunction = nextToken.Value + ";", Line = nextToken.Line};
                            rootNode.AddFunction(universaleFunction);
                            RemoveEndOfLine();
                            break;
                    }
                }
            }

            // Whatever token ended the body must be the keyword END; anything else throws through
            // Expect.
            if (!Expect(Token.TokenType.Keyword, "END"))
            {
                return null;
            }

            return rootNode;
        }

        /// <summary>
        /// Keeps only the first line at which a name appears; a later occurrence does not overwrite
        /// it.
        /// </summary>
        private void CheckVariable(Token next)
        {
            if (!_variables.ContainsKey(next.Value))
            {
                _variables.Add(next.Value, next.Line);
            }
        }


        private void AddDeclare(Token next, RootDefinition rootExpression)
        {
            if (!DataStore.Contains(next.Value))
            {
                DataStore.Add(next.Value, rootExpression);
            }
        }

        /// <summary>
        /// Entry point for expressions. It starts at OR, the loosest level, and each level calls
        /// the next tighter one for its operands.
        /// </summary>
        private RootExpression ParseExpression(NodeRoot root, Tokenizer tn)
        {
            RootExpression expression = ParseExpressionBoolOr(root, tn);
            return expression;
        }

        /// <summary>
        /// Parses one primary item, chosen by peeking at the current token: a function call,
        /// dynamic keyword, literal, variable, parenthesised expression or negation.
        /// </summary>
        private RootExpression ParseExpressionP(NodeRoot root, Tokenizer tn)
        {
            Token t = tn.Peek();

            switch (t.Type)
            {
                    #region Switch

                case Token.TokenType.Literal:
                    // Parse a word , it can be a function or constant. Test next symbol to distinguish between this.
                    tn.Next();
                    // A bare word is valid only as a function name, so after consuming it the next
                    // token must be '('. Otherwise the word is reported as an unknown symbol.
                    Token p = tn.Peek();
                    RootExpression re;

                    // Function call?
                    if (p.Type == Token.TokenType.Keyword && p.Value == "(")
                    {
                        tn.Next();

                        // SQL(...) is not tokenized: its argument is taken as raw text from the
                        // tokenizer's reader through Token.ReadToEnd. It is then trimmed of one
                        // leading quote and of one trailing ';', ')' and quote, checked in that
                        // order, so 'SELECT 1'); becomes SELECT 1.
                        if (t.Value.ToUpperInvariant() == "SQL")
                        {
                            // Sql been used
                            string query = Token.ReadToEnd(tn.Reader);
                            if (query.StartsWith("'"))
                            {
                                query = query.Remove(0, 1);
                            }

                            if (query.EndsWith(";"))
                            {
                                query = query.Remove(query.Length - 1, 1);
                            }

                            if(query.EndsWith(")"))
                            {
                                query = query.Remove(query.Length - 1, 1);
                            }

                            if(query.EndsWith("'"))
                            {
                                query = query.Remove(query.Length - 1, 1);
                            }

                            List<RootExpression> sqlConditional = new List<RootExpression>();
                            RootExpression arg = new LiteralExpression(root, query);

                            sqlConditional.Add(arg);
                            // The cleaned query becomes the single literal argument of a function
                            // call named SQL.
                            re = new FunctionCallExpression(root, t.Value.ToUpperInvariant(), sqlConditional);
                        }
                        else
                        {
                            // Prepare a list of arguments
                            List<RootExpression> args = new List<RootExpression>();

                            // Test if no arguments
                            string firstTokenInSet = tn.Peek().Value;
                            // Arguments are full expressions separated by '|', so F(a | b + 1)
                            // yields the two arguments a and b + 1. An immediate ')' yields an
                            // empty list.
                            if (firstTokenInSet != ")")
                            {
                                //Read first
                                RootExpression param = ParseExpression(root, tn);
                                args.Add(param);

                                // While next token is Keyword '|'
                                for (Token n = tn.Peek(); n.Type == Token.TokenType.Keyword && n.Value == "|"; n = tn.Peek())
                                {
                                    tn.Next();
                                    param = ParseExpression(root, tn);
                                    args.Add(param);
                                }
                            }

                            Expect(Token.TokenType.Keyword, ")");

                            // Build function node
                            re = new FunctionCallExpression(root, t.Value.ToUpperInvariant(), args);
                        }

                        return re;
                    }

                    Error("Unkown symbol: " + t.Value);
                    return null;

                case Token.TokenType.DynamicValue:
                    // Parse dynamic keyword
                    tn.Next();
                    RootExpression reDynamic = new DynamicKeywordExpression(root, t.Value);
                    return reDynamic;

                case Token.TokenType.String:
                case Token.TokenType.Numeric:
                case Token.TokenType.Boolean:
                    tn.Next();
                    // String, numeric and boolean tokens all become a LiteralExpression that holds
                    // the raw token text.
                    RootExpression rr = new LiteralExpression(root, t.Value);
                    return rr;

                case Token.TokenType.Variable:
                    // Parse with a variable
                    tn.Next();

                    // Variables read inside expressions are recorded the same way as assignment
                    // targets, so ValidateVariables checks reads as well as writes.
                    if (!_variables.ContainsKey(t.Value))
                    {
                        _variables.Add(t.Value, t.Line);
                    }

                    RootExpression vexp = new VariableExpression(root, t.Value);
                    return vexp;

                default:
                    // A '(' restarts parsing at the loosest level, so (a OR b) AND c groups the OR
                    // first.
                    if (t.Type == Token.TokenType.Keyword && t.Value == "(")
                    {
                        // Expression within ()
                        tn.Next();
                        RootExpression rep = ParseExpression(root, tn);
                        Expect(Token.TokenType.Keyword, ")");
                        return rep;
                    }

                    // Parse with negation
                    if (t.Type == Token.TokenType.Keyword && t.Value == "-")
                    {
                        // Skip negation sign
                        tn.Next();
                        // Negation applies to the next primary item only, so -2 * 3 parses as (-2)
                        // * 3, while -(a + b) needs the parentheses.
                        RootExpression rn = ParseExpressionP(root, tn);
                        RootExpression rs = new NegationExpression(root, rn);

                        return rs;
                    }

                    Error("Currupt expression");
                    return null;

                    #endregion
            }
        }

        /// <summary>
        /// The multiplicative level reads primaries joined by * or / and folds left, so 8 / 4 / 2
        /// becomes (8 / 4) / 2.
        /// </summary>
        private RootExpression ParseExpressionT(NodeRoot root, Tokenizer tn)
        {
            RootExpression paranth = ParseExpressionP(root, tn);

            for (Token nextToken = tn.Peek(); nextToken.Type == Token.TokenType.Keyword && (nextToken.Value == "*" || nextToken.Value == "/");
                 nextToken = tn.Peek())
            {
                Token pop = tn.Next();
                RootExpression next = ParseExpressionP(root, tn);

                if (pop.Value == "*")
                {
                    paranth = new ExpressionMultipli(root, paranth, next);
                }
                else if (pop.Value == "/")
                {
                    paranth = new ExpressionDivide(root, paranth, next);
                }
            }

            return paranth;
        }

        /// <summary>
        /// The additive level also handles %, so modulus binds like + and -: 7 - 5 % 3 parses as (7
        /// - 5) % 3. * and / bind tighter, so 1 + 2 * 3 is 1 + (2 * 3).
        /// </summary>
        private RootExpression ParseExpressionE(NodeRoot root, Tokenizer tn)
        {
            RootExpression temp = ParseExpressionT(root, tn);

            for (Token nextToken = tn.Peek();
                 nextToken.Type == Token.TokenType.Keyword && (nextToken.Value == "+" || nextToken.Value == "-" || nextToken.Value == "%");
                 nextToken = tn.Peek())
            {
                Token pop = tn.Next();
                RootExpression next = ParseExpressionT(root, tn);
                if (pop.Value == "+")
                {
                    temp = new ExpressionAdd(root, temp, next);
                }
                else if (pop.Value == "-")
                {
                    temp = new ExpressionSubstract(root, temp, next);
                }
                else if (pop.Value == "%")
                {
                    temp = new ExpressionModulus(root, temp, next);
                }
            }

            return temp;
        }

        /// <summary>
        /// The comparison level folds left over additive operands, so a &lt; b = c compares the
        /// result of a &lt; b with c. Both &lt;&gt; and != build a not-equal node.
        /// </summary>
        private RootExpression ParseExpressionCompare(NodeRoot root, Tokenizer tn)
        {
            RootExpression temp = ParseExpressionE(root, tn);
            for (Token nextToken = tn.Peek();
                 nextToken.Type == Token.TokenType.Keyword &&
                 (nextToken.Value == "<" || nextToken.Value == "<=" || nextToken.Value == "=" || nextToken.Value == ">=" || nextToken.Value == ">" || nextToken.Value == "<>") || nextToken.Value == "!=";
                 nextToken = tn.Peek())
            {
                Token smb = tn.Next();
                RootExpression next = ParseExpressionE(root, tn);
                if (smb.Value == "<")
                {
                    temp = new ExpressionCompareLessThan(root, temp, next);
                }
                else if (smb.Value == "<=")
                {
                    temp = new ExpressionCompareLessThanOrEqual(root, temp, next);
                }
                else if (smb.Value == "=")
                {
                    temp = new ExpressionCompareEqual(root, temp, next);
                }
                else if (smb.Value == ">=")
                {
                    temp = new ExpressionCompareGreaterThanOrEqual(root, temp, next);
                }
                else if (smb.Value == ">")
                {
                    temp = new ExpressionCompareGreaterThan(root, temp, next);
                }
                else if(smb.Value == "<>" || smb.Value == "!=")
                {
                    temp = new ExpressionCompareNotEqual(root, temp, next);
                }
            }

            return temp;
        }

        /// <summary>
        /// AND binds tighter than OR, so a OR b AND c parses as a OR (b AND c). The spellings AND
        /// and &amp;&amp; build the same node.
        /// </summary>
        private RootExpression ParseExpressionBoolAnd(NodeRoot root, Tokenizer tn)
        {
            RootExpression temp = ParseExpressionCompare(root, tn);
            for (Token nextToken = tn.Peek();
                 nextToken.Type == Token.TokenType.Keyword && (nextToken.Value == BoolAnd || nextToken.Value == "&&");
                 nextToken = tn.Peek())
            {
                Token pop = tn.Next();
                RootExpression next = ParseExpressionCompare(root, tn);
                if (pop.Value == BoolAnd || nextToken.Value == "&&")
                {
                    temp = new ExpressionAnd(root, temp, next);
                }
            }

            return temp;
        }

        /// <summary>
        /// This is the loosest level, and its loop folds left, so a OR b OR c becomes (a OR b) OR
        /// c.
        /// </summary>
        private RootExpression ParseExpressionBoolOr(NodeRoot root, Tokenizer tn)
        {
            RootExpression temp = ParseExpressionBoolAnd(root, tn);
            for (Token nextToken = tn.Peek(); nextToken.Type == Token.TokenType.Keyword && (nextToken.Value == BoolOr || nextToken.Value == "||");
                 nextToken = tn.Peek())
            {
                Token pop = tn.Next();
                RootExpression next = ParseExpressionBoolAnd(root, tn);
                if (pop.Value == BoolOr || nextToken.Value == "||")
                {
                    temp = new ExpressionOr(root, temp, next);
                }
            }

            return temp;
        }
    }
}
