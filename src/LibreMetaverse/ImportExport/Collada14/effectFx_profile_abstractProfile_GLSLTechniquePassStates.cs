// COLLADA 1.4 types named by the GLSL technique pass and its shader: empty pass states, arrays and bind choices (xsd style).
#pragma warning disable CS8981 // xsd type names such as "extra" are lower case
namespace LibreMetaverse.ImportExport.Collada14 {
    /// <summary>
    /// The empty classes from here down to the Texture_env_mode one follow one pattern.
    /// AnonymousType=true tells XmlSerializer the type has no schema type name of its own, so in
    /// XML it shows up only under the element name of the member that holds it. Namespace puts that
    /// element in the COLLADA 1.4 namespace. With no public fields or properties, an instance
    /// carries no data: XmlSerializer raises its unknown-node events for the element's attributes
    /// and children, skips them, and writes the element back empty.
    /// </summary>
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassAlpha_func { }
    /// <summary>
    /// To keep a value of one of these elements, add a public read-write field or property, marked
    /// XmlAttribute or XmlElement as the schema needs. XmlSerializer maps only public members and
    /// creates each object through a public parameterless constructor. These classes get that
    /// constructor implicitly, so adding a constructor with parameters also needs an explicit
    /// parameterless one, or building the serializer fails.
    /// </summary>
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassAlpha_test_enable { }
    /// <summary>
    /// SerializableAttribute only concerns runtime serializers that copy fields. XmlSerializer,
    /// which the example program uses to read a GLSL pass, ignores it and goes by the XmlType and
    /// XmlRoot attributes alone.
    /// </summary>
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassAuto_normal_enable { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassBlend_color { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassBlend_enable { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassBlend_equation { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassBlend_equation_separate { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassBlend_func { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassBlend_func_separate { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassClear_color { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassClear_depth { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassClear_stencil { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassClip_plane { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassClip_plane_enable { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassColor_logic_op_enable { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassColor_mask { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassColor_material { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassColor_material_enable { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassCull_face { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassCull_face_enable { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassDepth_bounds { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassDepth_bounds_enable { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassDepth_clamp_enable { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassDepth_func { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassDepth_mask { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassDepth_range { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassDepth_test_enable { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassDither_enable { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassFog_color { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassFog_coord_src { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassFog_density { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassFog_enable { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassFog_end { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassFog_mode { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassFog_start { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassFront_face { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassLight_ambient { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassLight_constant_attenuation { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassLight_diffuse { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassLight_enable { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassLight_linear_attenuation { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassLight_model_ambient { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassLight_model_color_control { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassLight_model_local_viewer_enable { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassLight_model_two_side_enable { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassLight_position { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassLight_quadratic_attenuation { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassLight_specular { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassLight_spot_cutoff { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassLight_spot_direction { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassLight_spot_exponent { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassLighting_enable { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassLine_smooth_enable { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassLine_stipple { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassLine_stipple_enable { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassLine_width { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassLogic_op { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassLogic_op_enable { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassMaterial_ambient { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassMaterial_diffuse { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassMaterial_emission { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassMaterial_shininess { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassMaterial_specular { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassModel_view_matrix { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassMultisample_enable { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassNormalize_enable { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassPoint_distance_attenuation { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassPoint_fade_threshold_size { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassPoint_size { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassPoint_size_max { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassPoint_size_min { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassPoint_smooth_enable { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassPolygon_mode { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassPolygon_offset { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassPolygon_offset_fill_enable { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassPolygon_offset_line_enable { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassPolygon_offset_point_enable { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassPolygon_smooth_enable { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassPolygon_stipple_enable { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassProjection_matrix { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassRescale_normal_enable { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassSample_alpha_to_coverage_enable { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassSample_alpha_to_one_enable { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassSample_coverage_enable { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassScissor { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassScissor_test_enable { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassShade_model { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassStencil_func { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassStencil_func_separate { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassStencil_mask { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassStencil_mask_separate { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassStencil_op { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassStencil_op_separate { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassStencil_test_enable { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassTexture1D { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassTexture1D_enable { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassTexture2D { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassTexture2D_enable { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassTexture3D { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassTexture3D_enable { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassTextureCUBE { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassTextureCUBE_enable { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassTextureDEPTH { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassTextureDEPTH_enable { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassTextureRECT { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassTextureRECT_enable { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassTexture_env_color { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class effectFx_profile_abstractProfile_GLSLTechniquePassTexture_env_mode { }
    /// <summary>
    /// Unlike the anonymous pass-state classes above, these fx types carry no AnonymousType.
    /// XmlSerializer therefore gives each one a schema type name equal to its class name in the
    /// COLLADA namespace. Those names must stay unique within the namespace across every type a
    /// serializer reaches, or creating the serializer throws InvalidOperationException. Like the
    /// classes above, each one is empty, so its element's content is skipped on read.
    /// </summary>
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class fx_annotate_common { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class fx_colortarget_common { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class fx_depthtarget_common { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class fx_stenciltarget_common { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class fx_clearcolor_common { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class fx_cleardepth_common { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class fx_clearstencil_common { }
    /// <summary>
    /// gl_sampler1D through gl_samplerRECT, and glsl_surface_type below them, are named and empty
    /// like the fx types. The same rules about unique type names and about adding public members
    /// with a parameterless constructor apply to them.
    /// </summary>
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class gl_sampler1D { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class gl_sampler2D { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class gl_sampler3D { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class gl_samplerCUBE { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class gl_samplerDEPTH { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class gl_samplerRECT { }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public class glsl_surface_type { }
    /// <summary>
    /// XmlRoot has no ElementName, so the class name supplies it. A serializer built for this type
    /// therefore reads and writes a top-level element named extra in the COLLADA namespace. When
    /// extra is only a member of another class, that member's own XML attributes decide the element
    /// name instead. The example program builds its pass serializer with an explicit
    /// XmlRootAttribute because the pass type has no root of its own.
    /// </summary>
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.collada.org/2005/11/COLLADASchema")] [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.collada.org/2005/11/COLLADASchema", IsNullable=false)]
    public class extra { }
    /// <summary>
    /// XmlSerializer maps an enum value to text by its member name, matched case-sensitively. In
    /// the example program, stage="VERTEXPROGRAM" becomes VERTEXPROGRAM, and any other text makes
    /// Deserialize throw InvalidOperationException. VERTEXPROGRAM is value 0, the default any new
    /// field of this type holds, so reordering the members changes that default.
    /// </summary>
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.collada.org/2005/11/COLLADASchema")]
    public enum glsl_pipeline_stage { VERTEXPROGRAM, FRAGMENTPROGRAM }
    [System.SerializableAttribute()] [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.collada.org/2005/11/COLLADASchema", IncludeInSchema=false)]
    public enum ItemChoiceType5 { @bool, bool2, bool3, bool4, @enum, @float, float2, float2x2, float3, float3x3, float4, float4x4, @int, int2, int3, int4, param, sampler1D, sampler2D, sampler3D, samplerCUBE, samplerDEPTH, samplerRECT, surface }
}
