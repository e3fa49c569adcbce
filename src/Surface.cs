using UnityEngine;

/// <summary>
/// Surface.
/// </summary>
/// <sa>
/// http://answers.unity3d.com/questions/1014507/using-unitys-new-gui-scaler-assuming-no-control-of.html
/// </sa>
public class Surface
{
    private static Surface s_instance;
    /// <summary>
    /// The matrix.
    /// </summary>
    private Matrix4x4 m_matrix;
    /// <summary>
    /// Size.
    /// </summary>
    private Vector3 m_size;
    /// <summary>
    /// The scale.
    /// </summary>
    private Vector3 m_scale;

    public Surface(Vector3 size)
    {
        TransformMatrix(size);
    }

    /// <summary>
    /// Only the first call creates the surface, so a later call with another size is ignored.
    /// </summary>
    public static void Instance(Vector3 size){
        if(s_instance == null)
        {
            s_instance = new Surface(size);
        }
    }
    /// <summary>
    /// Gets the instance.
    /// </summary>
    /// <returns>The instance.</returns>
    public static Surface GetInstance()
    {
        if(s_instance == null)
        {
            // Without an earlier Instance call this falls back to a 960x640 reference size.
            s_instance = new Surface(new Vector3(960,640,0));
        }
        return s_instance;
    }

    /// <summary>
    /// Gets the matrix.
    /// </summary>
    /// <value>The matrix.</value>
    public Matrix4x4 Matrix
    {
        get{ return m_matrix; }
    }

    /// <summary>
    /// Gets the size.
    /// </summary>
    /// <value>The size.</value>
    public Vector3 Size
    {
        get{ return m_size; }
    }

    /// <summary>
    /// Gets the scale.
    /// </summary>
    /// <value>The scale.</value>
    public Vector3 Scale
    {
        get{ return m_scale; }
    }

    /// <summary>
    /// Transforms the matrix.
    /// </summary>
    /// <returns>The matrix.</returns>
    /// <param name="size">Size.</param>
    public virtual Matrix4x4 TransformMatrix(Vector3 size)
    {
        m_size = size;
        // The scale is the screen size over the reference size: a 1920x1280 screen on 960x640
        // gives (2, 2, 1). The screen is read only here, so resolution changes need another call.
        m_scale = new Vector3(Screen.width/size.x, Screen.height/size.y, 1);
        // A zero-degree rotation is the identity, so the matrix only scales.
        m_matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(0, Vector3.up), m_scale);
        return m_matrix;
    }

}
