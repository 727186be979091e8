/*
 * DragableObject specialization of the drag spawner. Awake gives the icon its own material copy,
 * coloured from the palette by the substance's index. While enabled it handles OnObjectCreated for
 * its own spawns. For each, it sets palette colour, scale and flips, a scale-in animation, the UI
 * handle and a substance component copied from the substance template. EnableInteraction and
 * DisableInteraction also fade the icon and substance icon to full or 0.1 alpha.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIOnDragInstantiateDragableObject : UIOnDragInstantiate<DragableObject>
{
    public ColorPalette colorPalette;
    private int colorIndex;
    private Image img;
    public ObjectUIHandle uiHandle;
    private Vector4 colorUV = Vector4.zero;
    public Vector4 myCustomBlockColor = new Vector4(0, 0, 0, 0);
    public bool flipX;
    public bool flipY;
    public float createdObjectScale = 1f;

    static List<int> usedColors = new List<int>();

    void OnNewObjectCreated(DragableObject dragable, UIOnDragInstantiate<DragableObject> creator)
    {
        // Every enabled instance receives each creation, so only the creator configures the
        // object.
        if (creator == this)
        {
            dragable.paletteUV = myCustomBlockColor;
            dragable.myColor = Color.white;
            // Scale is set before the flips negate axes, e.g. 0.8 with flipX gives (−0.8, 0.8, 1).
            dragable.transform.localScale = new Vector3(createdObjectScale, createdObjectScale, 1f);
            dragable.uiHandle = uiHandle;

			dragable.GetComponent<ColorToCube> ().paletteUV = myCustomBlockColor;

            if (flipX)
            {
                var s = dragable.transform.localScale;
                s.x *= -1;
                dragable.transform.localScale = s;
            }
            if (flipY)
            {
                var s = dragable.transform.localScale;
                s.y *= -1;
                dragable.transform.localScale = s;
            }

			var anim = dragable.GetComponent<AnimationScale>();
			// Disabled while the new start and end are set, then re-enabled; e.g. end (0.8, 0.8,
			// 1) gives start (0.2, 0.2, 0.25).
			anim.enabled = false;
			anim.startScale = dragable.transform.localScale / 4;
			anim.endScale = dragable.transform.localScale;
			anim.enabled = true;

            // mechanical objects substances added here
            var handle = GetComponent<ObjectUIHandle>();
            if (handle)
            {
				// The component type comes from the substance, the template's parameters are
				// copied in, and glass also gets the block colour. Initialize runs last so it sees
				// the copied values.
				var substance = dragable.gameObject.AddComponent( SubstanceManager.GetSubstanceComponent(handle.substance) ) as Substance;
				SubstanceManager.CopyParameters(SubstanceManager.GetSubstanceTemplate(handle.substance), substance);
				// Exact type match, so subclasses of Substance_Glass do not get the colour.
				if (substance.GetType() == typeof(Substance_Glass)){
					((Substance_Glass)substance).color = myCustomBlockColor;
				}
                substance.Initialize();
            }
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Subscribed on each enable and removed in OnDisable, keeping one subscription per enabled
        // instance.
        UIOnDragInstantiate<DragableObject>.OnObjectCreated += OnNewObjectCreated;
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        UIOnDragInstantiate<DragableObject>.OnObjectCreated -= OnNewObjectCreated;
        usedColors.Clear();
    }

    public void InitializeColors()
    {
        var handle = GetComponent<ObjectUIHandle>();
        // Needs an ObjectUIHandle here and a mapping for its substance, otherwise the lookup
        // fails.
        colorIndex = SubstanceManager.substanceIndexMappings[handle.substance];
        colorUV = colorPalette.GetColor4(colorIndex);

        img = transform.GetChild(0).GetComponent<Image>();

        if (img)
        {
            // The copy keeps the palette UV set here from changing the shared material used by
            // other icons.
            var newMat = GameObject.Instantiate<Material>(img.material);
            img.material = newMat;
            newMat.SetVector("_PaletteUV", colorUV);
            newMat.SetTexture("_ColorPalette", colorPalette.texture);
        }
    }

    void Awake()
    {
        // Awake runs once before the first OnEnable, so the colours are set before any object is
        // spawned.
        InitializeColors();
    }

    public override void EnableInteraction()
    {
        base.EnableInteraction();

        var svg = uiHandle.svgModel;
        var color = svg.color;
        color.a = 1f;
        svg.color = color;
        // The substance icon takes the model's full colour, RGB included, not only the alpha.
        uiHandle.substanceIcon.color = color;

    }

    public override void DisableInteraction()
    {
        base.DisableInteraction();

        var svg = uiHandle.svgModel;
        var color = svg.color;
        // 0.1 alpha leaves disabled items faintly visible.
        color.a = 0.1f;
        svg.color = color;
        uiHandle.substanceIcon.color = color;
    }
}
