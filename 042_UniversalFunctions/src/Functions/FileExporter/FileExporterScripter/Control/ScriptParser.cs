/*
 * Turns a script, read through a Tokenizer, into a tree of NodeRoot nodes for the file exporter.
 * Each block is a name token, an optional foreach definition, BEGIN, any mix of nested blocks and
 * string tokens, and END. ParseTask recurses once for each nested block. Every node receives the
 * same values dictionary, debugging object and value format. The first syntax error throws an
 * exception that includes the tokenizer's current line.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Helpers;
using UniversalFunctions.Functions.FileExporter.Model;

#endregion
namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Control
{
    public class ScriptParser
    {
        private const string Begin = "BEGIN";
        private const string End = "END";
        private const string StringFunction = "StringFunction";

        private readonly Debugging _debugging;
        private Dictionary<string, object> _valuesToInsert { get; set; }
        public bool Sucess { get; private set; }
        private readonly Tokenizer _tokenizer;
        private readonly FileExporterValueFormat _fileExporterValueFormat;

        public ScriptParser(TextReader reader, Dictionary<string, object> valuesToInsert, Debugging debugging, FileExporterValueFormat fileExporterValueFormat)
        {
            _valuesToInsert = valuesToInsert;
            _debugging = debugging;
            _fileExporterValueFormat = fileExporterValueFormat;
            Sucess = true;
            _tokenizer = new Tokenizer(reader, false);
        }

        private void Error(string msg)
        {
            Sucess = false;
            string message = string.Format("Line {0} : {1}", _tokenizer.Line, msg);

            throw new Exception(message);
        }

        /// <summary>
        /// Consumes exactly one token. It matches only when both the token type and the value
        /// agree, and the value check ignores case, so "begin" satisfies BEGIN.
        /// </summary>
        private bool Expect(Token.TokenType type, string val, Tokenizer tokenizer)
        {
            Token token = tokenizer.Next();
            if (token.Type != type || token.Value.ToUpperInvariant() != val.ToUpperInvariant())
            {
                Error("Error: Expected " + val + " found " + token.Value);
                return false;
            }
            return true;
        }

        //[START ]
        public NodeRoot StartParsing()
        {
            // The root is parsed with a new parentless NodeRoot as its parent. The result is the
            // first top-level block, or null when the input is empty.
            NodeRoot nodeRoot = ParseTask(new NodeRoot(null, _valuesToInsert, _debugging, _fileExporterValueFormat));
            return nodeRoot;
        }

        //[ClassHeader]
        //[BEGIN]
        private NodeRoot ParseTask(NodeRoot parent)
        {
            var task = new NodeRoot(parent, _valuesToInsert, _debugging, _fileExporterValueFormat);

            Token token = _tokenizer.Peek();
            // Reaching end of file before a block name is not an error; it yields null.
            if (token.Type == Token.TokenType.EndOfFile)
            {
                return null;
            }
            token = _tokenizer.Next();
            task.Name = token.Value;
            task.Line = token.Line;
            // A foreach-class name that arrives as a ClassFunction token takes the following
            // token's value as its ForeachDefinition.
            if (TokenizerHelper.ClassIsForEach(task.Name))
            {
                if (token.Type == Token.TokenType.ClassFunction)
                {
                    task.ForeachDefinition = _tokenizer.Next().Value;
                }
            }
            if (!Expect(Token.TokenType.Keyword, Begin, _tokenizer))
            {
                return null;
            }
            token = _tokenizer.Peek();
            // The loop only peeks before deciding, so a keyword (normally END) stays unread for
            // the Expect below. Example: name, BEGIN, "abc", name, BEGIN, END, END yields one
            // StringFunction child and one nested block.
            while (token.Value != null && token.Type != Token.TokenType.Keyword)
            {
                if (token.Type == Token.TokenType.ClassFunction)
                {
                    task.AddFunction(ParseTask(task));
                }
                else
                {
                    token = _tokenizer.Next();
                    // Tokens that are neither ClassFunction nor String are consumed and dropped.
                    // Empty strings add no node.
                    if (token.Type == Token.TokenType.String)
                    {
                        if (!string.IsNullOrEmpty(token.Value))
                        {
                            var stringTask = new NodeRoot(parent, _valuesToInsert, _debugging, _fileExporterValueFormat) {Name = StringFunction, StringFunctionText = token.Value, Line = token.Line};
                            task.AddFunction(stringTask);
                        }
                    }
                }
                token = _tokenizer.Peek();
            }
            if (!Expect(Token.TokenType.Keyword, End, _tokenizer))
            {
                return null;
            }
            return task;
        }
    }
}
