/*
 * Stand-in for Visual Studio's automation objects (DTE2, Commands2, CommandBars, the output
 * window, the active document and the AddIn), as the add-in uses them. The interop interfaces are
 * too large to implement by hand, so one RealProxy answers each call by calling the member of the
 * same name on a plain object below that keeps the state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text;
using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio.CommandBars;

namespace VisualStudio
{
    public class Automation : RealProxy
    {
        private readonly object target;

        private Automation(Type type, object target) : base(type)
        {
            this.target = target;
        }

        public static T Wrap<T>(object target)
        {
            return (T)new Automation(typeof(T), target).GetTransparentProxy();
        }

        /// <summary>The plain object behind a proxy made by Wrap.</summary>
        public static object Target(object proxy)
        {
            return ((Automation)RemotingServices.GetRealProxy(proxy)).target;
        }

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            // Optional COM arguments left out arrive as Missing: the members below take them as null.
            object[] args = call.Args.Select(a => a == Type.Missing ? null : a).ToArray();
            // Members are matched by name and argument count only, and a call with no such member
            // throws NotImplementedException, whereas the real automation object would carry it
            // out.
            MethodInfo m = target.GetType().GetMethods().FirstOrDefault(x => x.Name == call.MethodName && x.GetParameters().Length == args.Length);
            try
            {
                if (m == null) throw new NotImplementedException(target.GetType().Name + "." + call.MethodName);
                object r = m.Invoke(target, args);
                return new ReturnMessage(r, args, args.Length, call.LogicalCallContext, call);
            }
            catch (TargetInvocationException e)
            {
                return new ReturnMessage(e.InnerException, call);
            }
            catch (Exception e)
            {
                return new ReturnMessage(e, call);
            }
        }
    }

    /// <summary>The IDE's root object (DTE2 and DTE).</summary>
    public class Dte
    {
        public readonly Dictionary<string, Cmd> CommandList = new Dictionary<string, Cmd>();
        public readonly Dictionary<string, Bar> Bars = new Dictionary<string, Bar>();
        public readonly List<Pane> Panes = new List<Pane>();
        public Doc Document;

        public Dte(string version, int localeId)
        {
            RegistryRoot = @"Software\Microsoft\VisualStudio\" + version;
            LocaleID = localeId;
            foreach (string name in new[] { "MenuBar", "Code Window" })
                Bars[name] = new Bar(name);
        }

        public string RegistryRoot { get; private set; }
        public int LocaleID { get; private set; }
        public Commands Commands { get { return Automation.Wrap<Commands2>(this); } }
        public object CommandBars { get { return Automation.Wrap<CommandBars>(this); } }
        public ToolWindows ToolWindows { get { return Automation.Wrap<ToolWindows>(this); } }
        public OutputWindow OutputWindow { get { return Automation.Wrap<OutputWindow>(this); } }
        public OutputWindowPanes OutputWindowPanes { get { return Automation.Wrap<OutputWindowPanes>(this); } }
        public Document ActiveDocument { get { return Document == null ? null : Automation.Wrap<Document>(Document); } }

        // Commands2
        public Command AddNamedCommand2(AddIn addIn, string name, string buttonText, string tooltip, bool msoButton, object bitmap, ref object[] contextUIGuids, int status, int style, vsCommandControlType type)
        {
            // Only the name, button text and tooltip are kept; the bitmap, context GUIDs, status,
            // style and control type that Visual Studio stores with a command are ignored here.
            string fullName = addIn.ProgID + "." + name;
            lock (CommandList)
            {
                if (CommandList.ContainsKey(fullName)) throw new ArgumentException("A command named '" + fullName + "' already exists.");
                Cmd cmd = new Cmd { Name = fullName, ButtonText = buttonText, Tooltip = tooltip };
                CommandList[fullName] = cmd;
                return Automation.Wrap<Command>(cmd);
            }
        }

        /// <summary>
        /// Does nothing in this stub; in Visual Studio it refreshes the enabled state of command
        /// UI.
        /// </summary>
        public void UpdateCommandUI(bool performImmediately)
        {
        }

        // CommandBars
        public CommandBar this[object name]
        {
            get
            {
                Bar bar;
                if (!Bars.TryGetValue(name.ToString(), out bar)) throw new ArgumentException("No command bar named " + name);
                return bar.Proxy;
            }
        }

        // OutputWindowPanes
        public IEnumerator GetEnumerator()
        {
            lock (Panes)
                return Panes.Select(p => Automation.Wrap<OutputWindowPane>(p)).ToList().GetEnumerator();
        }

        public OutputWindowPane Add(string name)
        {
            Pane pane = new Pane { Name = name };
            lock (Panes) Panes.Add(pane);
            return Automation.Wrap<OutputWindowPane>(pane);
        }
    }

    public class Cmd
    {
        public string Name;
        public string ButtonText;
        public string Tooltip;

        public object AddControl(object owner, int position)
        {
            Bar bar = (Bar)Automation.Target(owner);
            return bar.Insert(new Ctl { Caption = ButtonText, TooltipText = Tooltip, CommandName = Name }, position).Proxy;
        }
    }

    /// <summary>A command bar and its controls (CommandBar and CommandBarControls).</summary>
    public class Bar
    {
        public readonly List<Ctl> Items = new List<Ctl>();

        public Bar(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
        public CommandBar Proxy { get { return Automation.Wrap<CommandBar>(this); } }
        public CommandBarControls Controls { get { return Automation.Wrap<CommandBarControls>(this); } }
        public int Count { get { lock (Items) return Items.Count; } }

        /// <summary>
        /// id, parameter and temporary are ignored, so a temporary control is not dropped when the
        /// IDE closes, as it is in Visual Studio.
        /// </summary>
        public CommandBarControl Add(object type, object id, object parameter, object before, object temporary)
        {
            Ctl c = new Ctl();
            if ((MsoControlType)type == MsoControlType.msoControlPopup) c.SubBar = new Bar(Name);
            return Insert(c, before is int ? (int)before : int.MaxValue).Proxy;
        }

        public Ctl Insert(Ctl c, int position)
        {
            c.Parent = this;
            lock (Items) Items.Insert(Math.Max(0, Math.Min(position - 1, Items.Count)), c);
            return c;
        }

        public IEnumerator GetEnumerator()
        {
            lock (Items) return Items.Select(c => c.Proxy).ToList().GetEnumerator();
        }
    }

    /// <summary>A button or popup on a command bar.</summary>
    public class Ctl
    {
        public string Caption { get; set; }
        public string TooltipText { get; set; }
        public string CommandName;
        public Bar SubBar;
        public Bar Parent;

        public CommandBarControl Proxy
        {
            get { return SubBar != null ? (CommandBarControl)Automation.Wrap<CommandBarPopup>(this) : Automation.Wrap<CommandBarButton>(this); }
        }

        public CommandBar CommandBar { get { return SubBar == null ? null : SubBar.Proxy; } }

        /// <summary>
        /// temporary is ignored; the control is only taken out of its parent's list.
        /// </summary>
        public void Delete(object temporary)
        {
            lock (Parent.Items) Parent.Items.Remove(this);
        }
    }

    public class Pane
    {
        public readonly StringBuilder Text = new StringBuilder();
        public string Name { get; set; }

        public void OutputString(string text)
        {
            lock (Text) Text.Append(text);
            Console.Write("[" + Name + "] " + text);
        }
    }

    /// <summary>An open text file (Document) and its selection (TextSelection).</summary>
    public class Doc
    {
        public string Content;
        public int SelectionStart, SelectionLength;

        public object Selection { get { return Automation.Wrap<TextSelection>(this); } }
        public bool IsEmpty { get { return SelectionLength == 0; } }
        public string Text { get { return Content.Substring(SelectionStart, SelectionLength); } }

        /// <summary>
        /// flags are ignored: the caret always ends after the new text with nothing selected,
        /// whereas Visual Studio can keep the inserted text selected when the flags ask for it.
        /// </summary>
        public void Insert(string text, int flags)
        {
            Content = Content.Remove(SelectionStart, SelectionLength).Insert(SelectionStart, text);
            SelectionStart += text.Length;
            SelectionLength = 0;
        }

        /// <summary>
        /// Does nothing in this stub; in Visual Studio it brings the document's window to the
        /// front.
        /// </summary>
        public void Activate()
        {
        }
    }

    public class AddInInfo
    {
        public string ProgID { get; set; }
        public string SatelliteDllPath { get; set; }
        public Dte Host;
        public object Object;

        public DTE DTE { get { return Automation.Wrap<DTE>(Host); } }
    }
}
