// Stands in for the jqprint jQuery plugin that BasePage links (not served by a package registry): $(element).jqprint()
// prints the element's content in a window of its own, its line breaks kept (the receipts of the stored-value pages).
jQuery.fn.jqprint = function () {
    var w = window.open('', 'jqprint');
    w.document.write('<pre style="font-family:inherit">' + this.html() + '</pre>');
    w.document.close();
    w.print();
    return this;
};
