/*
 * Turns a received command line into a command object. FromBytes checks the byte range, decodes it
 * as ASCII, requires a trailing CR LF and hands the text to ParseCommandLine, which splits it into
 * a command name and key=value parameters. Only the name GET is recognized, and it is passed to
 * GetCommand.FromParameters; any other name raises FormatException.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Quasalia.Komado.KomadoCore
{
    public static class CommandMaker
    {
        public const int COMMAND_STR_LIMIT = 1024;

        /// <summary>
        /// コマンドのバイナリ内容からコマンドを作る
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="offset"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        public static IKomadoCommand FromBytes(byte[] bytes, int offset, int size)
        {
            if (offset < 0)
            {
                throw new ArgumentOutOfRangeException("offset パラメータが 0 未満です。");
            }
            if (offset >= bytes.Length)
            {
                throw new ArgumentOutOfRangeException("offset パラメータが buffer の長さを超えています。 ");
            }
            if (size < 0)
            {
                throw new ArgumentOutOfRangeException("size パラメータが 0 未満です。");
            }
            if (size > bytes.Length - offset)
            {
                throw new ArgumentOutOfRangeException("size パラメータが、offset パラメータの値を引いた buffer の長さを超えています。");
            }

            // Two bytes is the shortest input that can hold CR LF, so shorter input gets the same
            // FormatException here instead of an index error below.
            if (size < 2)
            {
                throw new FormatException("CR-LFで終了していません。");
            }

            // ASCII decoding gives one character per byte, so the last two characters are the last
            // two bytes; bytes above 0x7F decode as '?'.
            string str = Encoding.ASCII.GetString(bytes, offset, size);
            if (str[str.Length - 2] != '\r' || str[str.Length - 1] != '\n')
            {
                throw new FormatException("CR-LFで終了していません。");
            }

            CommandParseResults results = ParseCommandLine(str);

            if (GetCommand.CMD == results.command)
            {
                return GetCommand.FromParameters(results.parameters);
            }

            throw new FormatException("未知のコマンドです");
        }

        public struct CommandParseResults
        {
            public string command;
            public IDictionary<string, string> parameters;
        }

        /// <summary>
        /// コマンド文字列をパースする。
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static CommandParseResults ParseCommandLine(string str)
        {
            // CR and LF are separators too, so "GET/VER=1.2\r\n" splits into GET, VER=1.2 and two
            // empty strings, which the loop skips because they have no '='.
            string[] elements = str.Split(new char[]{'/', '\r', '\n'});

            if (elements.Length == 0)
            {
                throw new FormatException("正しいコマンド文字列ではありません");
            }

            CommandParseResults results;
            results.command = elements[0];

            Dictionary<string, string> ds = new Dictionary<string, string>();
            for (int i = 1; i < elements.Length; i++)
            {
                string[] s = elements[i].Split('=');
                // Keys and values are trimmed but the command name is not. Text after a second '='
                // is dropped, so "A=b=c" stores A as b, and a repeated key makes Dictionary.Add
                // throw.
                if (s.Length >= 2)
                {
                    ds.Add(s[0].Trim(), s[1].Trim());
                }
            }

            results.parameters = ds;

            return results;
        }
    }
}
