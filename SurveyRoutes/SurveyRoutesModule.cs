/*
 * Registers the survey-route feature with the shell's Ninject kernel: its node templates, property
 * sections, ribbon tab, panel, shell commands, display modes, render templates, scene handlers,
 * load/save handlers, indicators and a search query. Initialize passes these bindings as a lambda
 * to InteractionUtils.Init together with the base kernel, while Load binds the UI text modules
 * directly on Kernel. The module also supplies its Id, a language-dependent DisplayName and a
 * GroupName looked up through the shell's language service.
 */
using ERP.MineSoftShell.Common;
using Ninject;
using Ninject.Syntax;
using SurveyRoutes.Scene.Display_Modes;
using SurveyRoutes.Scene.Handlers.Delete;
using SurveyRoutes.Scene.Handlers.Movement;
using SurveyRoutes.Scene.Handlers.Split;
using SurveyRoutes.Scene.Handlers.Update;
using SurveyRoutes.Scene.Display_Modes.Ribs;
using SurveyRoutes.Scene.Templates.Node;
using SurveyRoutes.Scene.Templates.Rib;
using SurveyRoutes.Search;
using SurveyRoutes.Services;
using SurveyRoutes.Services.Display_Modes;
using SurveyRoutes.Services.Handlers;
using SurveyRoutes.Services.Indicators;
using SurveyRoutes.Services.Templates;
using SurveyRoutes.Shell_Commands;
using SurveyRoutes.Survey_Routes.Display_Modes;
using SurveyRoutes.Survey_Routes.Indicators;
using SurveyRoutes.Survey_Routes.Templates;
using SurveyRoutes.UI.Coordinates;
using SurveyRoutes.UI.Panel;
using SurveyRoutes.UI.Relations.Rib;
using SurveyRoutes.UI.Relations.Survey_Route;
using SurveyRoutes.UI.Ribbon;
using SurveyRoutes.UI.Properties;
using System;

namespace SurveyRoutes
{
    public class SurveyRoutesModule : ModuleInfoBase
    {
        /// <summary>
        /// Fixed identifier returned through the Id override below; changing it gives the module a
        /// different identity.
        /// </summary>
        public readonly Guid IdValue = new Guid("7bd950e3-116c-40bf-92a8-3ee57caf5ec2");

        public SurveyRoutesModule() { InteractionUtils.CheckCaller(); }

        public override Guid                        Id          => IdValue;
        /// <summary>
        /// The lambda receives a kernel `k` from InteractionUtils.Init rather than using Kernel
        /// directly, so every binding here is made on whatever kernel that call supplies.
        /// </summary>
        public override void Initialize() => InteractionUtils.Init(base.Kernel , k =>
        {
            // Several bindings to the same interface are allowed in Ninject and are resolved
            // together through multi-injection (GetAll or an IEnumerable dependency); asking for a
            // single INodeTemplate would fail as ambiguous.
            k.Bind<INodeTemplate>().To<VisualSurveyRoute>();
            k.Bind<INodeTemplate>().To<VisualSurveyRouteCopy>();
            k.Bind<INodeTemplate>().To<SurveyRoutesLegend>();
            
            // ToConstant binds an instance created once, when Initialize runs, so every request
            // for these property sections gets that same object.
            k.Bind<IVisualObjectPropertiesSection>()      .ToConstant(new SurveyRouteProps());
            k.Bind<IVisualObjectPropertiesSection>()      .ToConstant(new SurveyRoutesLegendProps());
            k.Bind<IVisualObjectPropertiesSection>()      .ToConstant(new SurveyRouteRelationsProps());
            k.Bind<IVisualObjectPropertiesSection>()      .ToConstant(new SurveyRouteCoordinatesProps());
            k.Bind<IVisualObjectPropertiesSection>()      .ToConstant(new SurveyRouteRibRelationsProps());

            // Bindings with no scope call, such as this one and the shell commands and scene
            // display modes below, use Ninject's default transient scope and produce a new
            // instance per request.
            k.Bind<IContextualRibbonTab>    ().To<RibbonSurveyRouteTab>();
            
            k.Bind<IShellPanel>         ().To<SurveyRoutesPanel>();
            
            k.Bind<IShellCommand>       ().To<SelectSurveyRouteRibsShellCommand>();
            k.Bind<IShellCommand>       ().To<SelectSurveyRouteForRibsShellCommand>();
            k.Bind<IShellCommand>       ().To<RemoveSurveyRouteShellCommand>();
            k.Bind<IShellCommand>       ().To<RemoveRibsSurveyRoutesShellCommand>();
            k.Bind<IShellCommand>       ().To<CreateSurveyRouteCopyShellCommand>();
            
            k.Bind<ISceneDisplayMode>   ().To<DisplaySurveyRoutesMode>();
            k.Bind<ISceneDisplayMode>   ().To<DisplaySurveyRouteCopiesMode>();
            k.Bind<ISceneDisplayMode>   ().To<DisplaySurveyRouteColorOnRibsMode>();
            k.Bind<ISceneDisplayMode>   ().To<DisplaySurveyRouteColorOnRibBordersMode>();
            k.Bind<ISceneDisplayMode>   ().To<ShowSelectedSurveyRouteMode>();
            
            // InSingletonScope keeps one instance per kernel, so both pre-render templates are
            // shared by every consumer that resolves them.
            k.Bind  <IRibPreRenderTemplate  >().To<SurveyRouteColorInsideRibTemplate>()           .InSingletonScope();
            k.Bind  <IRibBorderPreRenderTemplate  >().To<SurveyRouteColorOnBordersTemplate>().InSingletonScope();

            // The delete and movement handlers are transient and built fresh for each resolution.
            // The confirmation, split and id-update handlers are singletons, so any state they
            // hold lasts for the kernel's lifetime.
            k.Bind<IVisualObjectDeleteHandler> ().To<SurveyRouteRibDeleteHandler>()             .InTransientScope();
            k.Bind<IVisualObjectDeleteHandler> ().To<SurveyRouteDeleteHandler>()                .InTransientScope();
            k.Bind<IVisualObjectDeleteHandler> ().To<SurveyRouteOrCopyDeleteHandler>()          .InTransientScope();
            k.Bind<IDeleteConfirmationHandler> ().To<SurveyRouteWithCopiesDeleteConfirmationHandler>().InSingletonScope();
            k.Bind<IVisualObjectMovementHandler>().To<SurveyRouteRefMarkMovementHandler>()        .InTransientScope();
            k.Bind<IRibSplitHandler>()            .To<SurveyRouteRibSplitHandler>()               .InSingletonScope();
            k.Bind<IVisualObjectIdUpdateHandler>().To<SurveyRouteIdUpdateHandler>()               .InSingletonScope();
            k.Bind<IVisualObjectIdUpdateHandler>().To<RibIdUpdateHandler>()                       .InSingletonScope();
            
            // The service is bound to the static SurveyRouteService.Default, so code that resolves
            // ISurveyRouteService and code that reads Default directly share one object.
            k.Bind<ISurveyRouteService>()       .ToConstant(SurveyRouteService.Default);
            k.Bind<ILoadHandler>()              .To<SurveyRouteLoadHandler>()                     .InSingletonScope();
            // Unlike the singleton load handler, the save handler has no scope call and is
            // therefore transient.
            k.Bind<ISaveHandler>()              .To<SurveyRouteSaveHandler>();
            
            // Five of these display modes (horizontal, inclined, vertical and total rib length,
            // and total time) pair by name with the five indicators bound below. The color mode
            // pairs instead with the color render template.
            k.Bind<ISurveyRouteDisplayMode>()   .To<DisplaySurveyRouteHorizontalRibLengthMode>()  .InSingletonScope();
            k.Bind<ISurveyRouteDisplayMode>()   .To<DisplaySurveyRouteInclinedRibLengthMode>()    .InSingletonScope();
            k.Bind<ISurveyRouteDisplayMode>()   .To<DisplaySurveyRouteVerticalRibLengthMode>()    .InSingletonScope();
            k.Bind<ISurveyRouteDisplayMode>()   .To<DisplaySurveyRouteTotalRibLengthMode>()       .InSingletonScope();
            k.Bind<ISurveyRouteDisplayMode>()   .To<DisplaySurveyRouteTotalTimeMode>()            .InSingletonScope();
            k.Bind<ISurveyRouteDisplayMode>()   .To<DisplaySurveyRouteColorMode>()                .InSingletonScope();
            
            k.Bind<ISurveyRouteIndicator>()     .To<SurveyRouteHorizontalRibLengthIndicator>()    .InSingletonScope();
            k.Bind<ISurveyRouteIndicator>()     .To<SurveyRouteInclinedRibLengthIndicator>()      .InSingletonScope();
            k.Bind<ISurveyRouteIndicator>()     .To<SurveyRouteVerticalRibLengthIndicator>()      .InSingletonScope();
            k.Bind<ISurveyRouteIndicator>()     .To<SurveyRouteTotalRibLengthIndicator>()         .InSingletonScope();
            k.Bind<ISurveyRouteIndicator>()     .To<SurveyRouteTotalTimeIndicator>()              .InSingletonScope();
            
            k.Bind<ISurveyRouteRenderTemplate>().To<SurveyRouteColorTemplate>()                   .InSingletonScope();
            
            k.Bind<ISearchQuery>()              .To<RibsWithoutSurveyRouteSearch>()               .InSingletonScope();
        });

        /// <summary>
        /// Chooses the name from IoC.LanguageIsEnglish: English when it is true, Russian text
        /// otherwise.
        /// </summary>
        public override string DisplayName => IoC.LanguageIsEnglish ? "VGSCH survey routes" : "Маршруты обследования ВГСЧ";
        public override string GroupName => IoC.Language.Text(CommonUITextModule.NodesId);
        public override string IsLicensedStr => "EAAAALLL9VPZEZZtfueSnivpkBYWkxCqjnTCCaXFRIfswZnx";

        /// <summary>
        /// Binds the six text modules that supply localized strings for the property sections,
        /// ribbon tab, panel and legend. These include RibbonSurveyRouteTabText, whose ids the
        /// ribbon tab uses.
        /// </summary>
        public override void Load()
        {
            Kernel.Bind<IUITextModule>().To<SurveyRoutePropsText>();
            Kernel.Bind<IUITextModule>().To<SurveyRouteRelationsPropsText>();
            Kernel.Bind<IUITextModule>().To<SurveyRouteCoordinatesPropsText>();
            Kernel.Bind<IUITextModule>().To<RibbonSurveyRouteTabText>();
            Kernel.Bind<IUITextModule>().To<SurveyRoutesPanelText>();
            Kernel.Bind<IUITextModule>().To<SurveyRoutesLegendPropsText>();
        }
    }
}
