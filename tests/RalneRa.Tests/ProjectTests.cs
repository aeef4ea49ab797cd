/*
 * Drives project storage through the calls the page makes: each test builds its calls first,
 * passes them to Run in order, then reads each call's answer or error by the same value. It covers
 * listing and loading, file and folder persist, rename and delete, the refused cases, and the
 * order in which every script of a project is run.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;
using static HostRun;
using static ProjectJson;

public class ProjectTests
{
    /// <summary>
    /// Built once and reused as the first step of several runs: folder levels holding file one, and
    /// file main, both under the (Project) root.
    /// </summary>
    static readonly string Alpha = Persist("project", Project("Alpha",
        Folder("(Project)", "levels", File("(Project)/levels", "one", "log('one')")),
        File("(Project)", "main", "log('main')")));

    [Fact]
    public void AProjectIsListedAndLoadedBackWithItsFoldersAndFiles()
    {
        // Placed before Alpha in the run, so it is expected to answer null.
        var noneYet = Call("ProjectMethods.GetLastProject");
        var list = Call("ProjectMethods.GetProjectList");
        var last = Call("ProjectMethods.GetLastProject");
        var project = Call("ProjectMethods.GetProject", "projectName", "Alpha");

        var run = Run(noneYet, Alpha, list, last, project);

        Assert.Equal(JTokenType.Null, run.Payload(noneYet).Type);
        Assert.Equal(new[] { "Alpha" }, run.Payload(list).Select(x => (string)x));
        Assert.Equal("Alpha", (string)run.Payload(last)["name"]);
        // Content keeps the build order, with folder levels at 0 and main at 1, and a nested file
        // carries the full path of its folder.
        var content = run.Payload(project)["content"];
        Assert.Equal("levels", (string)content[0]["name"]);
        Assert.Equal("(Project)/levels", (string)content[0]["content"][0]["path"]);
        Assert.Equal("log('one')", (string)content[0]["content"][0]["content"]);
        Assert.Equal("main", (string)content[1]["name"]);
    }

    [Fact]
    public void FilesAndFoldersArePersistedRenamedAndDeletedInTheLastProject()
    {
        var project = Call("ProjectMethods.GetProject", "projectName", "Alpha");

        // In order: two joins levels, extra arrives with a file, main becomes start, levels
        // becomes stages, then one (now under stages) and extra are deleted.
        var run = Run(Alpha,
            Persist("file", File("(Project)/levels", "two", "log('two')")),
            Persist("folder", Folder("(Project)", "extra", File("(Project)/extra", "three", "log(3)"))),
            Call("ProjectMethods.Rename", "entityType", "file", "oldFullPath", "(Project)/main", "newFullPath", "(Project)/start"),
            Call("ProjectMethods.Rename", "entityType", "folder", "oldFullPath", "(Project)/levels", "newFullPath", "(Project)/stages"),
            Call("ProjectMethods.Delete", "entityType", "file", "entityJson", File("(Project)/stages", "one", "").ToString()),
            Call("ProjectMethods.Delete", "entityType", "folder", "entityJson", Folder("(Project)", "extra").ToString()),
            project);

        var content = run.Payload(project)["content"];
        Assert.Equal(new[] { "stages", "start" }, content.Select(x => (string)x["name"]));
        Assert.Equal(new[] { "two" }, content[0]["content"].Select(x => (string)x["name"]));
    }

    [Fact]
    public void AFolderRenamedAwayAndBackOrDeletedAndPersistedAgainKeepsItsSubfolders()
    {
        // The same value feeds the first project, the delete and the second persist, so file x
        // must outlive the rename to b and back, and the delete followed by a persist.
        var deep = Folder("(Project)", "a", Folder("(Project)/a", "deep", File("(Project)/a/deep", "x", "log('x')")));
        var renameBack = Call("ProjectMethods.Rename", "entityType", "folder", "oldFullPath", "(Project)/b", "newFullPath", "(Project)/a");
        var delete = Call("ProjectMethods.Delete", "entityType", "folder", "entityJson", deep.ToString());
        var persistAgain = Persist("folder", deep);
        var project = Call("ProjectMethods.GetProject", "projectName", "Beta");

        var run = Run(Persist("project", Project("Beta", deep)),
            Call("ProjectMethods.Rename", "entityType", "folder", "oldFullPath", "(Project)/a", "newFullPath", "(Project)/b"),
            renameBack,
            Call("ProjectMethods.GetProject", "projectName", "Beta"),
            delete,
            persistAgain,
            project);

        run.Payload(renameBack);
        run.Payload(delete);
        run.Payload(persistAgain);
        // content[0] is folder a, its content[0] is deep, and that one's content[0] is file x.
        Assert.Equal("log('x')", (string)run.Payload(project)["content"][0]["content"][0]["content"][0]["content"]);
    }

    [Fact]
    public void NamesLeavingTheProjectUnknownTypesAndTakenTargetsAreRefused()
    {
        // A parent path ending in .., a folder name with a slash and the unknown type script all
        // get the same generic error.
        var dots = Persist("file", File("(Project)/..", "x", ""));
        var slash = Persist("folder", Folder("(Project)", "a/b"));
        var unknown = Persist("script", File("(Project)", "x", ""));
        var taken = Call("ProjectMethods.Rename", "entityType", "folder", "oldFullPath", "(Project)/levels", "newFullPath", "(Project)/levels2");
        var missing = Call("ProjectMethods.GetProject", "projectName", "Gamma");

        // Folder levels2 is persisted first so the rename of levels finds its target taken; Gamma
        // is never persisted.
        var run = Run(Alpha, Persist("folder", Folder("(Project)", "levels2")), dots, slash, unknown, taken, missing);

        Assert.Equal("Persist error", run.Error(dots));
        Assert.Equal("Persist error", run.Error(slash));
        Assert.Equal("Persist error", run.Error(unknown));
        Assert.Equal("Target folder with name '(Project)/levels2' exists, therefore '(Project)/levels' cannot be renamed.", run.Error(taken));
        Assert.Equal("Project cannot be loaded", run.Error(missing));
    }

    [Fact]
    public void RunAllScriptFilesRunsTheOpenProjectsScriptsSubfoldersFirstThenByName()
    {
        var runAll = Call("CompilationMethods.RunAllScriptFiles");

        var run = Run(Persist("project", Project("Order",
                File("(Project)", "b", "log('b')"),
                File("(Project)", "a", "log('a')"),
                Folder("(Project)", "x", File("(Project)/x", "c", "log('c')")))),
            runAll);

        // The answer is the last script's log, b, while the console shows subfolder script c
        // first, then a before b by name, though b was added first.
        Assert.Equal("LOG: b", (string)run.Payload(runAll));
        var c = run.IndexOf("js: window.carrierApp.consoleWriteLog(\"LOG: c\");");
        Assert.Equal("js: window.carrierApp.consoleWriteLog(\"LOG: a\");", run.Output[c + 1]);
        Assert.Equal("js: window.carrierApp.consoleWriteLog(\"LOG: b\");", run.Output[c + 2]);
    }
}
