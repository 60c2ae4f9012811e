using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Obsalin
{
    public static class App
    {
        /// <summary>Open forms that show translated texts.</summary>
        public static List<Form> TranslateForms { get; } = new List<Form>();

        /// <summary>Writes a message to the console that started the program.</summary>
        public static void Debug(string message, string title)
        {
            Console.WriteLine(string.IsNullOrEmpty(title) ? message : $"[{title}] {message}");
        }
    }
}
