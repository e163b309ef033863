/*
 * Drives UI widgets and small behaviours through simulated frames and messages: the spin-and-drag
 * rotator with and without a rigidbody, a material alpha tween matched by name, a checkbox raising
 * child depths through UIChangeWidgetDepth, and a widget group that tints, finds and shows its
 * children. Each test builds its own game objects and destroys them at the end.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class WidgetTests
{
    /// <summary>
    /// Compares quaternion components with a 1e-4 tolerance, because rotations built from Euler
    /// angles rarely match exactly in float.
    /// </summary>
    static void AssertRotation(Quaternion expected, Quaternion actual)
    {
        Assert.Equal(new[] { expected.x, expected.y, expected.z, expected.w }, new[] { actual.x, actual.y, actual.z, actual.w },
            (a, b) => Math.Abs(a - b) < 1e-4f);
    }

    /// <summary>
    /// Every child starts at colour (0.8, 0.6, 0.4), which the group test later multiplies.
    /// </summary>
    static UIWidget Child(GameObject parent, string name, int depth)
    {
        UIWidget widget = new GameObject(name).AddComponent<UIWidget>();
        widget.transform.parent = parent.transform;
        widget.depth = depth;
        widget.color = new Color(0.8f, 0.6f, 0.4f);
        return widget;
    }

    [Fact]
    public void SpinAndMouseTurnsStopsOnPressAndTurnsOnDrag()
    {
        GameObject go = new GameObject("spinner");
        SpinAndMouse spin = go.AddComponent<SpinAndMouse>();
        // One second at the default speed turns 36 degrees about Y, which is 0.1 rotations per
        // second.
        Host.Frame(1f);
        AssertRotation(Quaternion.Euler(0, 36, 0), go.transform.rotation);

        // While the object is pressed, the automatic spin stops.
        go.SendMessage("OnPress", true);
        Host.Frame(1f);
        AssertRotation(Quaternion.Euler(0, 36, 0), go.transform.rotation);

        // OnDrag reads the current touch, so one must exist; a 10-pixel drag to the right turns -5
        // degrees about Y and marks the touch as no click.
        UICamera.currentTouch = new UICamera.MouseOrTouch();
        go.SendMessage("OnDrag", new Vector2(10, 0));
        AssertRotation(Quaternion.Euler(0, 31, 0), go.transform.rotation);
        Assert.Equal(UICamera.ClickNotification.None, UICamera.currentTouch.clickNotification);

        // After release the spin resumes: 0.5 seconds adds 18 degrees to 31, giving 49.
        go.SendMessage("OnPress", false);
        Host.Frame(0.5f);
        AssertRotation(Quaternion.Euler(0, 49, 0), go.transform.rotation);

        // Disabling the component resets the rotation to identity.
        spin.enabled = false;
        AssertRotation(Quaternion.identity, go.transform.rotation);
        UnityEngine.Object.Destroy(go);
    }

    [Fact]
    public void SpinWithRigidbodyTurnsOnceAFrameThroughPhysics()
    {
        GameObject go = new GameObject("body");
        go.AddComponent<Rigidbody>();
        // With a rigidbody, the spin goes through physics; a quarter rotation per second about X
        // for one second is 90 degrees.
        go.AddComponent<SpinAndMouse>().rotationsPerSecond = new Vector3(0.25f, 0, 0);
        Host.Frame(1f);
        AssertRotation(Quaternion.Euler(90, 0, 0), go.transform.rotation);
        UnityEngine.Object.Destroy(go);
    }

    [Fact]
    public void TweenMaterialAlphaFadesTheNamedMaterials()
    {
        // Glow keeps its colour in _TintColor and the others in _Color; Other is not listed, so it
        // keeps full alpha.
        Material glow = new Material { name = "Glow" };
        glow.SetColor("_TintColor", new Color(1, 0, 0, 1));
        Material body = new Material { name = "Body" };
        body.SetColor("_Color", new Color(0, 1, 0, 1));
        Material other = new Material { name = "Other" };
        other.SetColor("_Color", new Color(0, 0, 1, 1));

        GameObject go = new GameObject("fx");
        // The object stays inactive until the tween and its isStartPlay flag are set up.
        go.SetActive(false);
        go.AddComponent<Renderer>().sharedMaterials = new[] { glow, body, other };
        TweenMaterialAlpha tween = go.AddComponent<TweenMaterialAlpha>();
        // Names match regardless of case, and a name with no matching material is skipped.
        tween.matNames = new[] { "glow", "missing", "BODY" };
        tween.from = 1;
        tween.to = 0;
        tween.isStartPlay = true;
        go.SetActive(true);

        // A quarter second into a fade from 1 to 0 gives alpha 0.75, so the fade lasts one second
        // and changes only alpha.
        Host.Frame(0.25f);
        Assert.Equal(new Color(1, 0, 0, 0.75f), glow.GetColor("_TintColor"));
        Assert.Equal(new Color(0, 1, 0, 0.75f), body.GetColor("_Color"));
        Assert.Equal(1f, other.GetColor("_Color").a);
        // Once finished, the tween disables itself.
        Host.Frame(1f);
        Assert.Equal(0f, glow.GetColor("_TintColor").a);
        Assert.False(tween.enabled);

        GameObject plain = new GameObject("plain");
        plain.AddComponent<Renderer>().sharedMaterials = new[] { new Material { name = "Flat" } };
        // Left unconfigured on an object with an unrelated material, the tween is disabled as soon
        // as it is added.
        TweenMaterialAlpha idle = plain.AddComponent<TweenMaterialAlpha>();
        Assert.False(idle.enabled);
        UnityEngine.Object.Destroy(go);
        UnityEngine.Object.Destroy(plain);
    }

    [Fact]
    public void CheckboxRaisesChildDepthsAndRestoresThem()
    {
        GameObject panel = new GameObject("panel");
        UICheckbox checkbox = panel.AddComponent<UICheckbox>();
        UIWidget icon = Child(panel, "Icon", 3);
        UIWidget label = Child(panel, "Label", 5);
        label.gameObject.SetActive(false);
        // Checking the box raises every child widget's depth by plus, including the inactive
        // label.
        panel.AddComponent<UIChangeWidgetDepth>().plus = 2;

        checkbox.isChecked = true;
        Assert.Equal(new[] { 5, 7 }, new[] { icon.depth, label.depth });
        // Checking again after an uncheck still gives +2 rather than +4, and unchecking restores
        // the original depths.
        checkbox.isChecked = false;
        checkbox.isChecked = true;
        Assert.Equal(new[] { 5, 7 }, new[] { icon.depth, label.depth });
        checkbox.isChecked = false;
        Assert.Equal(new[] { 3, 5 }, new[] { icon.depth, label.depth });

        GameObject bare = new GameObject("bare");
        // Without a checkbox on its object, the component removes itself.
        bare.AddComponent<UIChangeWidgetDepth>();
        Assert.Null(bare.GetComponent<UIChangeWidgetDepth>());
        UnityEngine.Object.Destroy(panel);
        UnityEngine.Object.Destroy(bare);
    }

    [Fact]
    public void WidgetGroupTintsSetsAndShowsItsWidgets()
    {
        GameObject panel = new GameObject("group");
        UIWidget icon = Child(panel, "Icon", 1);
        UIWidget label = Child(panel, "Label", 2);
        // Get returns the same group on repeated calls for one object.
        UIWidgetGroup group = UIWidgetGroup.Get(panel);
        Assert.Same(group, UIWidgetGroup.Get(panel));

        // The tint works from each widget's starting colour, so applying it twice still gives
        // (0.8, 0.6, 0.4) times 0.5, which is (0.4, 0.3, 0.2).
        group.SetColor(new Color(0.5f, 0.5f, 0.5f));
        group.SetColor(new Color(0.5f, 0.5f, 0.5f));
        Assert.Equal(new Color(0.4f, 0.3f, 0.2f), icon.color);
        // The named overload sets the colour outright instead of multiplying it.
        group.SetColor("Label", new Color(1, 0, 0));
        Assert.Equal(new Color(1, 0, 0), label.color);
        Assert.Same(label, group.GetWidget<UIWidget>("Label"));

        // The named call toggles one child; the group-wide call leaves the label inactive in the
        // hierarchy.
        group.SetActive("Icon", false);
        Assert.False(icon.gameObject.activeSelf);
        group.SetActive(false);
        Assert.False(label.gameObject.activeInHierarchy);

        // The warning goes to standard output, so it is captured by swapping Console.Out and
        // restoring the original in finally.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            group.SetColor("Missing", new Color(1, 1, 1));
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("Warning: UIWidgetGroup SetColor Warning - can't find Missing", log.ToString());
        UnityEngine.Object.Destroy(panel);
    }
}
