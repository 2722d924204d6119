/*
 * Checks that a COLLADA GLSL pass read through XmlSerializer keeps its shader, its binds and its
 * render-state children in order. It also checks that writing the pass out and reading it again
 * loses nothing.
 */
using System.IO;
using System.Xml.Serialization;
using LibreMetaverse.ImportExport.Collada14;
using Xunit;

namespace LibreMetaverse.Tests
{
    public class ColladaTests
    {
        /// <summary>
        /// The root attribute names the element pass in the COLLADA namespace. Every test document
        /// must use that name and declare that namespace, or Deserialize throws.
        /// </summary>
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(effectFx_profile_abstractProfile_GLSLTechniquePass),
            new XmlRootAttribute("pass") { Namespace = "http://www.collada.org/2005/11/COLLADASchema" });

        private static effectFx_profile_abstractProfile_GLSLTechniquePass Read(string xml) =>
            (effectFx_profile_abstractProfile_GLSLTechniquePass)Serializer.Deserialize(new StringReader(xml));

        [Fact]
        public void PassWithShaderSurvivesReadWriteRead()
        {
            var pass = Read(@"<pass sid=""p0"" xmlns=""http://www.collada.org/2005/11/COLLADASchema""><shader stage=""VERTEXPROGRAM"">
                <compiler_target>ARB</compiler_target><compiler_options>-O3</compiler_options><name source=""vs_src"">main</name>
                <bind symbol=""scale""><float>2.5</float></bind><bind symbol=""light""><param ref=""lightPos""/></bind></shader></pass>");
            var writer = new StringWriter();
            Serializer.Serialize(writer, pass);
            // The parsed object and the one read back from its own output go through the same
            // checks. A value that reads in but does not write back therefore fails here.
            foreach (var p in new[] { pass, Read(writer.ToString()) })
            {
                Assert.Equal("p0", p.sid);
                var shader = Assert.IsType<effectFx_profile_abstractProfile_GLSLTechniquePassShader>(Assert.Single(p.Items));
                // stageSpecified must be set when the attribute is read. If it were false, the
                // serializer would leave stage out when writing, and the second read would see the
                // enum's default.
                Assert.True(shader.stageSpecified);
                Assert.Equal(glsl_pipeline_stage.VERTEXPROGRAM, shader.stage);
                Assert.Equal("ARB", shader.compiler_target.Value);
                Assert.Equal("-O3", shader.compiler_options);
                Assert.Equal(("main", "vs_src"), (shader.name.Value, shader.name.source));
                Assert.Equal(2, shader.bind.Length);
                // ItemElementName records which choice element held the bind's value. The 2.5f is
                // boxed as object so both tuples have the same element types and the values are
                // compared.
                Assert.Equal(("scale", ItemChoiceType5.@float, (object)2.5f), (shader.bind[0].symbol, shader.bind[0].ItemElementName, shader.bind[0].Item));
                Assert.Equal(("light", ItemChoiceType5.param), (shader.bind[1].symbol, shader.bind[1].ItemElementName));
                Assert.Equal("lightPos", Assert.IsType<effectFx_profile_abstractProfile_GLSLTechniquePassShaderBindParam>(shader.bind[1].Item).@ref);
            }
        }

        [Fact]
        public void PassWithStateElementsReads()
        {
            var pass = Read(@"<pass xmlns=""http://www.collada.org/2005/11/COLLADASchema""><depth_test_enable value=""true""/>
                <blend_enable value=""true""/><shader stage=""FRAGMENTPROGRAM""><name>main</name></shader></pass>");
            // Items keeps document order across element kinds, so the two state elements come
            // before the shader at index 2.
            Assert.Equal(3, pass.Items.Length);
            Assert.IsType<effectFx_profile_abstractProfile_GLSLTechniquePassDepth_test_enable>(pass.Items[0]);
            Assert.IsType<effectFx_profile_abstractProfile_GLSLTechniquePassBlend_enable>(pass.Items[1]);
            Assert.Equal(glsl_pipeline_stage.FRAGMENTPROGRAM, Assert.IsType<effectFx_profile_abstractProfile_GLSLTechniquePassShader>(pass.Items[2]).stage);
        }
    }
}
