/*
 * Defines a particle effect character that keeps one effect and one default texture per Direct3D
 * device in static containers shared by all instances. InitializeCharacter registers a device it
 * has not seen, which builds both resources for that device, and then runs base initialization.
 * device_Disposing deletes the resources and drops the device from the list. The particle texture
 * pack comes from the current action's effect object.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using SlimDX;
using SlimDX.Direct3D9;


namespace LanlaNor
{
	public class ParticleEffectCharacter : EffectCharacter
	{
		public int numParticles = 1000;
		
		private Effect effect;

		private EffectHandle effectHandleFlame;
		private EffectHandle effectHandleSmoke;

		/// <summary>
		/// Static and shared, so it is built once per registered device in SetStaticProperties
		/// rather than per character.
		/// </summary>
		private static EffectContainer effectContainer = new EffectContainer("Media\\Character\\Effects\\Particle.fx",new string[]{"TFlame","TSmoke"});
		
		public static GeneralTextureContainer defaultTextureContainer = new GeneralTextureContainer("Media\\Particle\\particle.bmp");

		public Texture defaultNormalTexture;
		public Texture defaultAlphaedTexture;
		
		public VertexBuffer particleVertexBuffer;

		public CustomVertex.PositionColoredTextured[] particleVerts;

		private	static ArrayList devices = new ArrayList();
		private static int GetDeviceIndex(Device device)
		{
			for(int i = 0; i < devices.Count; i++)
				if((Device)devices[i] == device)
					return i;
			
			return -1;
		}
		private static object GetStaticDeviceObject(ArrayList objects,Device device)
		{
			int deviceIndex = GetDeviceIndex(device);
			
			if(-1 < deviceIndex && deviceIndex < objects.Count && objects[deviceIndex] != null)
				return objects[deviceIndex];
			
			return null;
		}
		
		/// <summary>
		/// The guard makes repeat calls for a known device do nothing, so the effect and texture
		/// are built at most once per registered device.
		/// </summary>
		private static void SetStaticProperties(Device device)
		{
			if(GetDeviceIndex(device) == -1)
			{
				devices.Add(device);
				effectContainer.BuildEffect(device);
				defaultTextureContainer.BuildTexture(device);
			}
		}
		/// <summary>
		/// Expects the disposing Device as sender, or the cast throws. Removing the device means a
		/// later InitializeCharacter on it finds index -1 and rebuilds both resources.
		/// </summary>
		public static void device_Disposing(object sender,EventArgs e)
		{
			Device device = (Device)sender;
			
			effectContainer.DeleteEffect(device);
			defaultTextureContainer.DeleteTexture(device);

			devices.Remove(device);
		}

		public ParticleEffectCharacter() : base()
		{
		}
		
		public ParticleEffectCharacter(int characterID,int meshID,string meshGUID,bool isMeshIntrinsic,string characterName,string typeName,string characterGroupName,string characterGuid,bool isCharacterIntrinsic,string bodyMeshPath,string bodyMeshFileName,AbstractGraphicWindow graphicWindow,bool isInDesignMode,bool isInModifying) : base(characterID,meshID,meshGUID,isMeshIntrinsic,characterName,typeName,characterGroupName,characterGuid,isCharacterIntrinsic,bodyMeshPath,bodyMeshFileName,graphicWindow,isInDesignMode,isInModifying)
		{
		}

		public override bool InitializeCharacter(Device device)
		{
			if(GetDeviceIndex(device) == -1)
				SetStaticProperties(device);

			return base.InitializeCharacter(device);
		}

		protected override Character Clone(Character character)
		{
			return base.Clone(character);
		}

		protected override void InitializeDeviceObjects(Device device)
		{
			base.InitializeDeviceObjects(device);
		}

		/// <summary>
		/// Returns null when there is no current action or the action has no effect object.
		/// </summary>
		protected override TextureContainerCharacter.TexturePack GetParticleTexturePack()
		{
			if(boneAction != null && boneAction.effectObject != null)
				return boneAction.effectObject.GetParticleTexturePack();
			return null;
		}

		public void RenderParticleEffect(int numOfParticles,TextureContainerCharacter.TexturePack texturePack, bool isFlameStyle)
		{
		}
	}
}
