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
   /// Exemple de fichier de traitement pour la restitution de documents à partir d'une petite application WEB.
   /// </summary>
   /// <remarks>
   /// <para>
   /// Le fichier de traitement généré s'appelle WebAPIDocGet.xml. Il réalise le traitement interne des demandes de
   /// récupération de documents, effectuées en appelant l'API Web du moteur de traitement.
   /// </para>
   /// <para>
   /// Les requêtes GET envoyées sont de la forme :</para>
   /// <para>
   /// http://portail.example/var/jobs/webapidocget?id=numero-document
   /// </para>
   /// <para>
   /// Le paramètre <b><c>id</c></b> est le numéro de référence du document. Le document PDF renvoyé est celui qui porte
   /// ce numéro dans le répertoire de dépôt des documents.
   /// </para>
   /// </remarks>
   internal class WebAPIDocGet : SampleJobCreator
   {
      /// <summary>
      /// Ressource contenant le fichier de travail XML sous forme embarquée.
      /// </summary>
      private const string JOB_RESOURCE      = "WEBAPIDOCGET.xml";

      /// <summary>
      /// Nom du fichier PDF que l'on installe dans le répertoire de dépôt des documents.
      /// </summary>
      private const string DOCUMENT_FILE     = "IN0000000000198.pdf";

      /// <summary>
      /// Répertoire de dépôt des documents à publier par le portail.
      /// </summary>
      private const string DOCS_DIRECTORY    = "Docs";

      /// <summary>
      /// Sous-répertoire de dépôt des documents.
      /// </summary>
      private const string DOCUMENTS_DIRECTORY = "documents";

      /// <summary>
      /// Identifiant de la définition de transformation à l'origine de l'interprétation des données
      /// d'entrée et de la génération des données de sortie.
      /// </summary>
      private const string MAP_TFM_ID        = "Map";

      /// <summary>
      /// Nom du champ de travail qui a pour valeur le chemin du PDF à envoyer au portail.
      /// </summary>
      private const string DOCUMENT_PATH_FIELD  = "DocumentPath";

      /// <summary>
      /// Constructeur de la classe.
      /// </summary>
      /// <param name="jobDefinitionLoader">
      /// Service de chargement et sauvegarde des fichiers de travail. Ce service est injecté automatiquement par le conteneur de DI.
      /// </param>
      /// <param name="configurationProvider">
      /// Service d'accès aux paramètres de lancement des outils de Pelrobex.Utils.DBEvolution.
      /// </param>
      public WebAPIDocGet(JobDefinitionLoader jobDefinitionLoader, IConfigurationProvider configurationProvider) :
         base(jobDefinitionLoader, configurationProvider) { }

      /// <summary>
      /// Réalise la génération du fichier de travail WebAPIDocGet.xml et le sauvegarde.
      /// </summary>
      /// <returns>
      /// Travail réalisé. Ce travail n'est jamais interrompu.
      /// </returns>
      public async override Task CreateSampleDefinition()
      {
         // Installation du document PDF.
         string documentsDirectoryPath = this.CreateInputDataSubDirectory(new string[] { DOCS_DIRECTORY, DOCUMENTS_DIRECTORY });
         // The PDF goes into the same directory whose path is then written into the job, so a
         // sample request such as id=IN0000000000198 resolves to documentsDirectoryPath plus
         // IN0000000000198.pdf and finds an existing file.
         this.SaveResourceToDirectory(DOCUMENT_FILE, documentsDirectoryPath);

         // Modification de la valeur du champ qui calcule le chemin du PDF à envoyer au portail.
         JobDefinition jobDefinition = this.GetJobDefinitionResource(JOB_RESOURCE);
         // The field lookup can yield null, which the next test handles.
         TransformRecordField documentPathField = jobDefinition.TransformDefinition(MAP_TFM_ID).TopRecordDefinition.FieldByName(DOCUMENT_PATH_FIELD);
         // Without a DocumentPath field the job is saved without the computed path. The directory
         // is fixed at generation time through ScriptLiteral, while the id parameter and ".pdf"
         // are joined at request time.
         if (documentPathField != null)
            documentPathField.SetAttribute(GlobalResources.XML_ATTR_FLD_EVAL_VALUE,
               "BuildPath(" + ScriptLiteral(documentsDirectoryPath) + ", %[Http.Param.id] & \".pdf\")");

         // Sauvegarde du fichier de travail modifié.
         await this.SaveDefinition(jobDefinition);
      }
   }
}
