/*
 * Shows a form, reaches its private controls and methods by name through reflection, clicks its
 * buttons and pumps messages until a condition holds. Test parallelization is off for the assembly
 * because tests share Application.OpenForms, the console and the UI thread.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Obsalin.Tests
{
    /// <summary>Drives a form as a user does: shows it, reaches its controls, waits for its work.</summary>
    public static class Ui
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static T Show<T>(T form) where T : Form
        {
            // Awaits in form code then resume on this thread when messages are pumped.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            form.Show();
            Application.DoEvents();
            return form;
        }

        public static T Get<T>(object form, string name)
        {
            // A missing field makes GetField return null, so GetValue throws.
            return (T)form.GetType().GetField(name, Members).GetValue(form);
        }

        public static void Click(object form, string button)
        {
            Get<Button>(form, button).PerformClick();
        }

        public static object Call(object form, string method, params object[] args)
        {
            return form.GetType().GetMethod(method, Members).Invoke(form, args);
        }

        public static void WaitFor(Func<bool> done)
        {
            var until = DateTime.Now.AddSeconds(30);
            while (!done())
            {
                Assert.True(DateTime.Now < until, "timed out");
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }
    }
}
