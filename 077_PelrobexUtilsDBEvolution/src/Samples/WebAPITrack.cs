using System;
using System.Threading.Tasks;
using Pelrobex.Utils.Model;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.Data;
using Pelrobex.Resources;


namespace Pelrobex.Utils.DBEvolution.Samples
{
   using JobDefinition = Pelrobex.JobDefinition.JobDefinition;

   /// <summary>
   /// Exemple de fichier de traitement pour le tracking de colis depuis une petite application WEB.
   /// </summary>
   /// <remarks>
   /// <para>
   /// Le fichier de traitement généré s'appelle WebAPITrack.xml. Il réalise le traitement interne des demandes de tracking
   /// de colis, effectuées en appelant l'API Web du moteur de traitement.
   /// </para>
   /// </remarks>
   internal class WebAPITrack : SampleJobCreator
   {
      /// <summary>
      /// Ressource contenant le fichier de travail XML sous forme embarquée.
      /// </summary>
      private const string JOB_RESOURCE      = "WEBAPITRACK.xml";

      /// <summary>
      /// Constructeur de la classe.
      /// </summary>
      /// <param name="jobDefinitionLoader">
      /// Service de chargement et sauvegarde des fichiers de travail. Ce service est injecté automatiquement par le conteneur de DI.
      /// </param>
      /// <param name="configurationProvider">
      /// Service d'accès aux paramètres de lancement des outils de Pelrobex.Utils.DBEvolution.
      /// </param>
      public WebAPITrack(JobDefinitionLoader jobDefinitionLoader, IConfigurationProvider configurationProvider) :
         base(jobDefinitionLoader, configurationProvider) { }

      /// <summary>
      /// Réalise la génération du fichier de travail WebAPITrack.xml et le sauvegarde.
      /// </summary>
      /// <returns>
      /// Travail réalisé. Ce travail n'est jamais interrompu.
      /// </returns>
      public async override Task CreateSampleDefinition()
      {
         // Unlike WebAPIDocGet, the embedded job is saved exactly as loaded: no file is installed
         // and no field is rewritten, so the saved job does not depend on any local directory
         // created here.
         JobDefinition jobDefinition = this.GetJobDefinitionResource(JOB_RESOURCE);

         // Sauvegarde du fichier de travail.
         await this.SaveDefinition(jobDefinition);
      }
   }
}
