using System.Linq;
using AngleSharp.Dom;
using Bunit;
using Microsoft.AspNetCore.Components;

namespace Volo.Abp.IdentityServer.Blazor.Tests;

/// <summary>What the page tests read and click on a rendered page, as a user sees it.</summary>
public static class PageDriver
{
    /// <summary>The second cell of each grid row: the first column after the row's actions.</summary>
    public static string[] Rows<TPage>(IRenderedComponent<TPage> page) where TPage : IComponent =>
        page.FindAll(".card-body tbody tr").Select(r => r.Children[1].TextContent.Trim()).ToArray();

    public static IElement Button<TPage>(IRenderedComponent<TPage> page, string text, string scope = "") where TPage : IComponent =>
        page.FindAll(scope + " button").First(b => b.TextContent.Trim() == text);

    /// <summary>The input of the field labelled label (its " *" left out) in the open modal: a check's own box, or the field's input.</summary>
    public static IElement Input<TPage>(IRenderedComponent<TPage> page, string label) where TPage : IComponent
    {
        var element = page.FindAll(".modal label").First(l => l.TextContent.Replace("*", "").Trim() == label);
        return element.ClassList.Contains("form-check-label")
            ? element.QuerySelector("input")
            : element.ParentElement!.QuerySelector("input, textarea, select");
    }

    public static void ShowPage<TPage>(IRenderedComponent<TPage> page, int number) where TPage : IComponent =>
        page.FindAll(".page-link").Single(a => a.TextContent == number.ToString()).Click();

    /// <summary>Clicks the column's header: once sorts ascending, again descending.</summary>
    public static void SortBy<TPage>(IRenderedComponent<TPage> page, string caption) where TPage : IComponent =>
        page.FindAll("th").Single(th => th.TextContent.Contains(caption)).Click();

    public static void Search<TPage>(IRenderedComponent<TPage> page, string filter) where TPage : IComponent
    {
        page.Find(".card-body input[type=text]").Change(filter);
        page.Find(".card-body form").Submit();
    }

    public static void Tab<TPage>(IRenderedComponent<TPage> page, string text) where TPage : IComponent =>
        page.WaitForAssertion(() => page.FindAll(".modal a.nav-link").Single(a => a.TextContent.Trim() == text).Click());
}
